/// <summary>
/// Event with no payload, raised by WorldEvents.SaveBedPosition; the type alone matters.
/// </summary>
public class EventSaveBedPosition : GameEvent
{
}
