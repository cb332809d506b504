/// <summary>
/// Carries an attacked object's name and its current and maximum values, as
/// WorldEvents.AttackObject passes them.
/// </summary>
public class EventAttackObject : GameEvent
{
	public string name;
	public float curValue;
	public float maxValue;

	public EventAttackObject(string name, float curValue, float maxValue)
	{
		this.name = name;
		this.curValue = curValue;
		this.maxValue = maxValue;
	}
}
