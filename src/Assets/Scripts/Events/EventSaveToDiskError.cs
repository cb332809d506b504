/// <summary>
/// Event with no payload, raised by WorldEvents.SaveToDiskError; the type alone matters.
/// </summary>
public class EventSaveToDiskError : GameEvent
{
}
