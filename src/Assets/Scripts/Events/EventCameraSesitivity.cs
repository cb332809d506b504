/// <summary>
/// Carries the int passed to WorldEvents.SetCameraSesitivity as sesitivity.
/// </summary>
public class EventCameraSesitivity : GameEvent
{
	public int sesitivity;

	public EventCameraSesitivity(int sesitivity)
	{
		this.sesitivity = sesitivity;
	}
}
