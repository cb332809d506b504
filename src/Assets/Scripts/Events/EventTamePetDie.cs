/// <summary>
/// Carries the NPCTemplate passed to WorldEvents.TamePetDie, for listeners to read.
/// </summary>
public class EventTamePetDie : GameEvent
{
	public NPCTemplate Template;

	public EventTamePetDie(NPCTemplate Template)
	{
		this.Template = Template;
	}
}
