/// <summary>
/// Event with no payload, raised by WorldEvents.EventCompleteQuest; the type alone matters.
/// </summary>
public class EventCompleteQuest : GameEvent
{
}
