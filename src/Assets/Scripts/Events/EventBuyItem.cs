/// <summary>
/// Carries the product id; MyIAP raises it once the store reports payment.
/// </summary>
public class EventBuyItem : GameEvent
{
	public string name;

	public EventBuyItem(string name)
	{
		this.name = name;
	}
}
