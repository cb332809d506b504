/// <summary>
/// Event with no payload, raised by WorldEvents.UpdateSpeedBtn; the type alone matters.
/// </summary>
public class EventUpdateSpeedBtn : GameEvent
{
}
