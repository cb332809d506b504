/// <summary>
/// Carries whether sign-in succeeded; SystemEvents.GPGSLogin raises it with that flag.
/// </summary>
public class EventGPGSLogin : GameEvent
{
	public bool authenticated;

	public EventGPGSLogin(bool authenticated)
	{
		this.authenticated = authenticated;
	}
}
