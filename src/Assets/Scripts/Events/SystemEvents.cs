// Events of the platform services (sign-in).
public static class SystemEvents
{
	public static void GPGSLogin(bool authenticated)
	{
		Events.instance.Raise(new EventGPGSLogin(authenticated));
	}
}
