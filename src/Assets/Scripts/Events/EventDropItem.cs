/// <summary>
/// Carries the DropBox; SpawnDropBoxController places a pooled box at its pos, with its id.
/// </summary>
public class EventDropItem : GameEvent
{
	public DropBox box;

	public EventDropItem(DropBox box)
	{
		this.box = box;
	}
}
