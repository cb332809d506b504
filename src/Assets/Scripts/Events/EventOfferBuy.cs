/// <summary>
/// Event with no payload, raised by WorldEvents.EventOfferBuy; the type alone matters.
/// </summary>
public class EventOfferBuy : GameEvent
{
}
