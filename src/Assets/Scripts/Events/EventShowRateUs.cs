/// <summary>
/// Event with no payload, raised by WorldEvents.ShowRateUs; the type alone matters.
/// </summary>
public class EventShowRateUs : GameEvent
{
}
