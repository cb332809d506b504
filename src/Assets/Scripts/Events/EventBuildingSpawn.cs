/*
 * Carries the BuildingTemplate passed to WorldEvents.BuildingSpawn, for listeners to read.
 */
using Survival.Building;

public class EventBuildingSpawn : GameEvent
{
	public BuildingTemplate building;

	public EventBuildingSpawn(BuildingTemplate building)
	{
		this.building = building;
	}
}
