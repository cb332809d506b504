/// <summary>
/// Carries the DropBox passed to WorldEvents.LootOpenBox, for listeners to read.
/// </summary>
public class EventLootOpenBox : GameEvent
{
	public DropBox box;

	public EventLootOpenBox(DropBox box)
	{
		this.box = box;
	}
}
