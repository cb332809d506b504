/// <summary>
/// Carries a Currency and an int delta of its balance, for listeners.
/// </summary>
public class EventUpdateBalance : GameEvent
{
	public Currency currency;
	public int delta;

	public EventUpdateBalance(Currency currency, int delta)
	{
		this.currency = currency;
		this.delta = delta;
	}
}
