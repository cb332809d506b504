// The value is the one the new-game buttons pass and PlayerPrefs "Difficult" keeps.
public enum Difficult
{
    EASY = 0,
    HARD = 1
}
