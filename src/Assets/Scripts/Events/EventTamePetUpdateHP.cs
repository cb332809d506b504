/// <summary>
/// Event with no payload, raised by WorldEvents.TamePetUpdateHP; the type alone matters.
/// </summary>
public class EventTamePetUpdateHP : GameEvent
{
}
