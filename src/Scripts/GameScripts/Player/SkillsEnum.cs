// Speed, Heal and Fireboll index PlayerSkills.skills (3 slots); OpenMap has no slot.
public enum SkillsEnum
{
    Speed = 0,
    Heal = 1,
    Fireboll = 2,
    OpenMap
}
