/// <summary>
/// Event with no payload, raised by WorldEvents.EventClaimQuest; the type alone matters.
/// </summary>
public class EventClaimQuest : GameEvent
{
}
