/// <summary>
/// Carries the message text passed to WorldEvents.BigSystemMsg.
/// </summary>
public class EventBigSystemMsg : GameEvent
{
	public string msg;

	public EventBigSystemMsg(string msg)
	{
		this.msg = msg;
	}
}
