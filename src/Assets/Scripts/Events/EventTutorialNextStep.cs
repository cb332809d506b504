/// <summary>
/// Event with no payload, raised by WorldEvents.TutorialNextStep; the type alone matters.
/// </summary>
public class EventTutorialNextStep : GameEvent
{
}
