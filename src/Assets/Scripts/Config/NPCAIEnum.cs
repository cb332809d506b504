/// <summary>
/// An NPC's behaviour type; HOSTILE always shows the hostile mark.
/// </summary>
public enum NPCAIEnum
{
    SHY,
    RUNAWAY,
    HOSTILE,
    GUARD,
    INDIFFERENT
}
