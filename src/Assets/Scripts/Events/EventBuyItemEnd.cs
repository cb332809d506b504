/// <summary>
/// Event with no payload, raised by WorldEvents.BuyItemEnd; the type alone matters.
/// </summary>
public class EventBuyItemEnd : GameEvent
{
}
