/// <summary>
/// Carries the PlayerItemsTemplate passed to WorldEvents.ItemDelete, for listeners to read.
/// </summary>
public class EventItemDelete : GameEvent
{
	public PlayerItemsTemplate item;

	public EventItemDelete(PlayerItemsTemplate item)
	{
		this.item = item;
	}
}
