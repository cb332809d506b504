/*
 * Saves only the difficulty value of GameDifficult, in a private field that BinaryFormatter still
 * writes. The default is EASY, and GetGameDifficult builds a new GameDifficult on each call.
 */
using System;

[Serializable]
public class SaveGameDifficult
{
    private Difficult difficult;
    
    public SaveGameDifficult()
    {
        difficult = Difficult.EASY;
    }
    
    public SaveGameDifficult(GameDifficult dif)
    {
        difficult = dif.difficult;
    }
    
    public GameDifficult GetGameDifficult()
    {
        GameDifficult dif = new GameDifficult();
        dif.difficult = difficult;
        return dif;
    }
}
