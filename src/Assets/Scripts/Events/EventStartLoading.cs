/// <summary>
/// Event with no payload, raised by WorldEvents.EventStartLoading; the type alone matters.
/// </summary>
public class EventStartLoading : GameEvent
{
}
