/// <summary>
/// Carries the bool passed to WorldEvents.PlayerRotate, for listeners to read.
/// </summary>
public class EventPlayerRotate : GameEvent
{
	public bool isRotate;

	public EventPlayerRotate(bool isRotate)
	{
		this.isRotate = isRotate;
	}
}
