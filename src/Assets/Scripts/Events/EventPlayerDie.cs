/// <summary>
/// Event with no payload, raised by WorldEvents.PlayerDie; the type alone matters.
/// </summary>
public class EventPlayerDie : GameEvent
{
}
