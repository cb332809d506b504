/*
 * Stores three skill records, indexed by casting SkillsEnum to int, and exposes a getter and
 * setter for each field. The constructor fills every slot and then sets base energies and fireball
 * power. Load replaces the whole array with saved records, and ResetSkillTime sets a skill's time
 * back to its cooldown.
 */
using System;
using UnityEngine;

public class PlayerSkills
{
    private const int SKILL_COUNT = 3;
    public PlayerSkill[] skills = new PlayerSkill[SKILL_COUNT];
    /// <summary>
    /// Создание класса 
    /// </summary>
    public PlayerSkills()
    {
        // Every slot gets a record before the setters below, which index straight into the array.
        skills = new PlayerSkill[SKILL_COUNT];
        for (int a = 0; a < skills.Length; a++)
        {
            skills[a] = new PlayerSkill();
        }

        SetSkillEnergy(SkillsEnum.Speed, 50);//для обычных скилов базовая энергия
        SetSkillEnergy(SkillsEnum.Heal, 100);//для обычных скилов базовая энергия
        
        SetSkillEnergy(SkillsEnum.Fireboll, 150);//для огненного шара базовая энергия

        SetSkillPower(SkillsEnum.Fireboll, 100);
    }
    /// <summary>
    /// Начало игры
    /// </summary>
    /// <param name="loadSkills"></param>
    public void Load(PlayerSkill[] loadSkills)
    {
        // The loaded array is kept by reference, and GetSkillAll then reports its length.
        skills = loadSkills;
    }

    #region Set Get
    public PlayerSkill GetSkill(SkillsEnum skill)
    {
        // The enum value is used as the array index, so any SkillsEnum member passed here must be
        // below the array length.
        return skills[(int)skill];
    }

    public bool GetSkillActive(SkillsEnum skill)
    {
        return GetSkill(skill).active;
    }

    public void SetSkillActive(SkillsEnum skill, bool value)
    {
        GetSkill(skill).active = value;
    }

    public bool GetSkillEnabled(SkillsEnum skill)
    {
        return GetSkill(skill).enabled;
    }

    public void SetSkillEnabled(SkillsEnum skill, bool value)
    {
        GetSkill(skill).enabled = value;
    }

    public float GetSkillPower(SkillsEnum skill)
    {
        return GetSkill(skill).power;
    }

    public void SetSkillPower(SkillsEnum skill, float value)
    {
        GetSkill(skill).power = value;
    }

    public float GetSkillEnergy(SkillsEnum skill)
    {
        return GetSkill(skill).energy;
    }

    public void SetSkillEnergy(SkillsEnum skill, float value)
    {
        GetSkill(skill).energy = value;
    }
    public float GetSkillCoolDown(SkillsEnum skill)
    {
        return GetSkill(skill).coolDown;
    }

    public float GetSkillTime(SkillsEnum skill)
    {
        return GetSkill(skill).time;
    }

    public void SetSkillTime(SkillsEnum skill, float value)
    {
        GetSkill(skill).time = value;
    }

    public void ResetSkillTime(SkillsEnum skill)
    {
        GetSkill(skill).time = GetSkillCoolDown(skill);
    }

    public int GetSkillAll()
    {
        return skills.Length;
    }

    /// <summary>
    /// Counts the skills whose active flag is set.
    /// </summary>
    public int GetSkillActive()
    {
        int count = 0;
        foreach (var sk in skills)
        {
            if (sk.active)
            {
                count++;
            }
        }
        return count;
    }

    #endregion

}

[Serializable]
public class PlayerSkill
{
    public bool active = false;
    public bool enabled = false;
    /// <summary>
    /// Defaults for each record field the constructor does not change.
    /// </summary>
    public float power = 20;
    public float energy = 20;
    public float coolDown = 20;
    public float time = 20;
}
