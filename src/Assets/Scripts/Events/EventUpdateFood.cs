/// <summary>
/// Event with no payload, raised by WorldEvents.UpdateFood; the type alone matters.
/// </summary>
public class EventUpdateFood : GameEvent
{
}
