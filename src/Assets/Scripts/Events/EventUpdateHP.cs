/// <summary>
/// Event with no payload, raised by WorldEvents.UpdateHP; the type alone matters.
/// </summary>
public class EventUpdateHP : GameEvent
{
}
