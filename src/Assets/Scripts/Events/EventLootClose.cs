/// <summary>
/// Event with no payload, raised by WorldEvents.LootClose; the type alone matters.
/// </summary>
public class EventLootClose : GameEvent
{
}
