/// <summary>
/// Carries one int id; listeners receive it by type through Events.Raise.
/// </summary>
public class EventDropItemDestroy : GameEvent
{
	public int id;

	public EventDropItemDestroy(int id)
	{
		this.id = id;
	}
}
