/// <summary>
/// An NPC's colour: NORMAL or one of four named colours.
/// </summary>
public enum NPCColorEnum
{
    NORMAL,
    RED,
    GREEN,
    BLUE,
    YELLOW
}
