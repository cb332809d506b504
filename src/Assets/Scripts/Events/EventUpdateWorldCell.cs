/*
 * Carries a UniqueObject list, their UniqueObjectType and isLoad from WorldEvents.UpdateWorldCell;
 * the list is shared, not copied.
 */
using System.Collections.Generic;

public class EventUpdateWorldCell : GameEvent
{
	public List<UniqueObject> listObj;
	public UniqueObjectType type;
	public bool isLoad;

	public EventUpdateWorldCell(List<UniqueObject> listObj, UniqueObjectType type, bool isLoad)
	{
		this.listObj = listObj;
		this.type = type;
		this.isLoad = isLoad;
	}
}
