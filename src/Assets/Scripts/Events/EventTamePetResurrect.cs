/// <summary>
/// Carries the NPCTemplate passed to WorldEvents.TamePetResurrect, for listeners to read.
/// </summary>
public class EventTamePetResurrect : GameEvent
{
	public NPCTemplate Template;

	public EventTamePetResurrect(NPCTemplate Template)
	{
		this.Template = Template;
	}
}
