/// <summary>
/// Carries the int id passed to WorldEvents.BuildingDespawn.
/// </summary>
public class EventBuildingDespawn : GameEvent
{
	public int id;

	public EventBuildingDespawn(int id)
	{
		this.id = id;
	}
}
