/// <summary>
/// Bus event carrying objectUniqueId, the unique id of a spawning resource.
/// </summary>
public class EventResourceSpawn : GameEvent
{
	public int objectUniqueId;

	public EventResourceSpawn(int objectUniqueId)
	{
		this.objectUniqueId = objectUniqueId;
	}
}
