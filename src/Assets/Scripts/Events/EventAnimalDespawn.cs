/// <summary>
/// Bus event carrying objectUniqueId, the unique id of a despawning animal.
/// </summary>
public class EventAnimalDespawn : GameEvent
{
	public int objectUniqueId;

	public EventAnimalDespawn(int objectUniqueId)
	{
		this.objectUniqueId = objectUniqueId;
	}
}
