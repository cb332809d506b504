/// <summary>
/// Holds one Difficult value; a plain container with no logic of its own.
/// </summary>
public class GameDifficult {
    public Difficult difficult;
}
