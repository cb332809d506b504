/// <summary>
/// Event with no payload, raised by WorldEvents.TameNewPet; the type alone matters.
/// </summary>
public class EventTameNewPet : GameEvent
{
}
