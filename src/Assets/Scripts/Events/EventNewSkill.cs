/// <summary>
/// Carries the SkillsEnum value passed to WorldEvents.NewSkill, for listeners to read.
/// </summary>
public class EventNewSkill : GameEvent
{
	public SkillsEnum skill;

	public EventNewSkill(SkillsEnum skill)
	{
		this.skill = skill;
	}
}
