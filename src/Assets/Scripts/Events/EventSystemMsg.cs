/// <summary>
/// Carries the message text passed to WorldEvents.SystemMsg, for listeners to show.
/// </summary>
public class EventSystemMsg : GameEvent
{
	public string msg;

	public EventSystemMsg(string msg)
	{
		this.msg = msg;
	}
}
