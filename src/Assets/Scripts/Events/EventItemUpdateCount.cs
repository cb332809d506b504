/// <summary>
/// Carries an item and the delta passed to WorldEvents.ItemUpdateCount.
/// </summary>
public class EventItemUpdateCount : GameEvent
{
	public PlayerItemsTemplate item;
	public int delta;

	public EventItemUpdateCount(PlayerItemsTemplate item, int delta)
	{
		this.item = item;
		this.delta = delta;
	}
}
