/// <summary>
/// Bus event carrying objectUniqueId, the unique id of a spawning animal.
/// </summary>
public class EventAnimalSpawn : GameEvent
{
	public int objectUniqueId;

	public EventAnimalSpawn(int objectUniqueId)
	{
		this.objectUniqueId = objectUniqueId;
	}
}
