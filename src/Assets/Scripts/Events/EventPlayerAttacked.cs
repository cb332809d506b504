/// <summary>
/// Carries the UniqueObject passed to WorldEvents.PlayerAttacked, for listeners to read.
/// </summary>
public class EventPlayerAttacked : GameEvent
{
	public UniqueObject u_obj;

	public EventPlayerAttacked(UniqueObject u_obj)
	{
		this.u_obj = u_obj;
	}
}
