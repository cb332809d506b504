/// <summary>
/// Carries the PlayerItemsTemplate passed to WorldEvents.ItemEqip, for listeners to read.
/// </summary>
public class EventItemEqip : GameEvent
{
	public PlayerItemsTemplate item;

	public EventItemEqip(PlayerItemsTemplate item)
	{
		this.item = item;
	}
}
