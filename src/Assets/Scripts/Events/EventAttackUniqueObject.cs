/// <summary>
/// Carries the attacked UniqueObject, raised through WorldEvents.AttackUniqueObject.
/// </summary>
public class EventAttackUniqueObject : GameEvent
{
	public UniqueObject u_obj;

	public EventAttackUniqueObject(UniqueObject u_obj)
	{
		this.u_obj = u_obj;
	}
}
