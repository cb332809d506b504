/// <summary>
/// Carries the int id passed to WorldEvents.PlayerChestOpen, for listeners to read.
/// </summary>
public class EventPlayerChestOpen : GameEvent
{
	public int id;

	public EventPlayerChestOpen(int id)
	{
		this.id = id;
	}
}
