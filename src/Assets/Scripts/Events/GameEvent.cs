// Base of every event raised through Events.instance.
public abstract class GameEvent
{
}
