/// <summary>
/// Event with no payload, raised by WorldEvents.TargetFind; the type alone matters.
/// </summary>
public class EventTargetFind : GameEvent
{
}
