/// <summary>
/// Carries the item from WorldEvents.ItemEqipNoAnimation; a type of its own, apart from
/// EventItemEqip.
/// </summary>
public class EventItemEqipNoAniamtion : GameEvent
{
	public PlayerItemsTemplate item;

	public EventItemEqipNoAniamtion(PlayerItemsTemplate item)
	{
		this.item = item;
	}
}
