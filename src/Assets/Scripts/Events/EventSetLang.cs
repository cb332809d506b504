/// <summary>
/// Event with no payload; listeners react to its type alone, through Events.Raise.
/// </summary>
public class EventSetLang : GameEvent
{
}
