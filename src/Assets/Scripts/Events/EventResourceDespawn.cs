/// <summary>
/// Bus event carrying objectUniqueId, the unique id of a despawning resource.
/// </summary>
public class EventResourceDespawn : GameEvent
{
	public int objectUniqueId;

	public EventResourceDespawn(int objectUniqueId)
	{
		this.objectUniqueId = objectUniqueId;
	}
}
