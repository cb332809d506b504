/// <summary>
/// Event with no payload, raised by WorldEvents.PlayerTP; the type alone matters.
/// </summary>
public class EventPlayerTeleport : GameEvent
{
}
