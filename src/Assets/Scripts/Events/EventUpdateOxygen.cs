/// <summary>
/// Event with no payload, raised by WorldEvents.UpdateOxygen; the type alone matters.
/// </summary>
public class EventUpdateOxygen : GameEvent
{
}
