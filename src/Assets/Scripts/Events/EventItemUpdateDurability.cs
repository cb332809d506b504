/// <summary>
/// Carries the PlayerItemsTemplate passed to WorldEvents.ItemUpdateDurability, for listeners to
/// read.
/// </summary>
public class EventItemUpdateDurability : GameEvent
{
	public PlayerItemsTemplate item;

	public EventItemUpdateDurability(PlayerItemsTemplate item)
	{
		this.item = item;
	}
}
