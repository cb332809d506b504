/// <summary>
/// Carries the SkillsEnum value of a used skill, for listeners to read.
/// </summary>
public class EventUseSkill : GameEvent
{
	public SkillsEnum skill;

	public EventUseSkill(SkillsEnum skill)
	{
		this.skill = skill;
	}
}
