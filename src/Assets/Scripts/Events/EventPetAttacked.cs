/// <summary>
/// Carries the UniqueObject passed to WorldEvents.PetAttacked, for listeners to read.
/// </summary>
public class EventPetAttacked : GameEvent
{
	public UniqueObject u_obj;

	public EventPetAttacked(UniqueObject u_obj)
	{
		this.u_obj = u_obj;
	}
}
