/*
 * Carries the SavePlayerItems list from WorldEvents.PlayerDropItem, shared by reference, not
 * copied.
 */
using System.Collections.Generic;

public class EventPlayerDropItem : GameEvent
{
	public List<SavePlayerItems> items;

	public EventPlayerDropItem(List<SavePlayerItems> items)
	{
		this.items = items;
	}
}
