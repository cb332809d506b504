/// <summary>
/// Event with no payload, raised by WorldEvents.UpdateAimCircle; the type alone matters.
/// </summary>
public class EventUpdateAimCircle : GameEvent
{
}
