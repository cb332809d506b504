/// <summary>
/// Event with no payload, raised by WorldEvents.UIIsLoaded; the type alone matters.
/// </summary>
public class EventUILoaded : GameEvent
{
}
