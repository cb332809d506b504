/*
 * Plays particle effects for skill events; the listeners are added in Start and removed in
 * OnDestroy. A new skill starts the charge effect at its enum index when that skill is active, and
 * a used skill plays the matching particle system.
 */
using UnityEngine;

public class PlayerSkillsEnable : MonoBehaviour
{
    public ParticleSystem[] charge;
    public ParticleSystem[] particles;

    void Start()
    {
        Events.instance.AddListener<EventNewSkill>(ActionNewSkill);
        Events.instance.AddListener<EventUseSkill>(ActionUseSkill);
    }

    void OnDestroy()
    {
        Events.instance.RemoveListener<EventNewSkill>(ActionNewSkill);
        Events.instance.RemoveListener<EventUseSkill>(ActionUseSkill);
    }

    void ActionNewSkill(EventNewSkill res)
    {
        if (res.skill == SkillsEnum.OpenMap)
            return;

        int index = (int)res.skill;

        bool active = MyPlayer.instance.skills.GetSkillActive(res.skill);

        if (active)
        {
            charge[index].Play();
        }

    }

    void ActionUseSkill(EventUseSkill res)
    {
        int index = (int)res.skill;

        // Skills whose index falls past the end of the array play nothing.
        if (index < particles.Length)
        {
            particles[index].Play();
        }
    }
}
