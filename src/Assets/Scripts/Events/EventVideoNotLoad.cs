/// <summary>
/// Event with no payload, raised by WorldEvents.VideoNotLoad; the type alone matters.
/// </summary>
public class EventVideoNotLoad : GameEvent
{
}
