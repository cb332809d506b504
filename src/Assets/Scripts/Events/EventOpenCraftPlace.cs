/// <summary>
/// Carries one string, type, handed unchanged to listeners through Events.Raise.
/// </summary>
public class EventOpenCraftPlace : GameEvent
{
	public string type;

	public EventOpenCraftPlace(string type)
	{
		this.type = type;
	}
}
