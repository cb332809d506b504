/// <summary>
/// Pairs a byte skill id with a float skill level, both set by the constructor.
/// </summary>
public class SkillsTemplate
{
    //ID навыка
    public byte skillId;
    //Уровень навыка
    public float skillLevel;

    public SkillsTemplate(byte id, float level)
    {
        skillId = id;
        skillLevel = level;
    }
}
