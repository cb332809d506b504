/*
 * Loads quest templates from a Unity Resources text asset rooted at a quests element and answers
 * lookups over them. Templates can be listed by objective type or found by id. The next-quest list
 * and the reward both go through the id lookup. Templates refer to earlier and later quests only
 * by numeric id.
 */
using System;
using UnityEngine;
using Survival.Interface.Game;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlType("quests")]
public class QuestCollection
{
    [XmlElement("quest")]
    public QuestsTemplate[] QuestsTemplate;

    public static QuestCollection LoadFromTextAsset(string path)
    {
        TextAsset txt = Resources.Load<TextAsset>(path);
        XmlSerializer ser = new XmlSerializer(typeof(QuestCollection), new XmlRootAttribute("quests"));

        return ser.Deserialize(new StringReader(txt.text)) as QuestCollection;
    }

    /// <summary>
    /// Список квестов указанного типа
    /// </summary>
    public List<QuestsTemplate> GetTemplate(QuestsType thing)
    {
        var data = new List<QuestsTemplate>();

        // A linear scan that keeps file order and returns an empty list when nothing matches.
        foreach(var template in QuestsTemplate)
            if(template.objective.thing == thing)
                data.Add(template);
        return data;
    }

    /// <summary>
    /// Найти квест по ID
    /// </summary>
    public QuestsTemplate GetTemplate(int id) 
    {
        // With duplicate ids the first template in file order wins, and null is returned when no
        // template has the id.
        return Array.Find(QuestsTemplate, x => x.id == id);
    }

    /// <summary>
    /// Список авто-продолжений квеста
    /// </summary>
    public NextQuest[] GetNextQuest(int qt_id)
    {
        var template = GetTemplate(qt_id);
        // Returns null for an unknown id. A known template can also return null or empty when it
        // lists no next quests.
        return (template != null) ? template.nextQuests : null;
    }

    /// <summary>
    /// Вознаграждение за квест
    /// </summary>
    public int GetReward(int id)
    {
        var template = GetTemplate(id);
        // Returns 0 for an unknown id, the same value a template with a zero reward gives.
        return (template != null) ? template.reward : 0;
    }

}

//------------------------------------------------------------

[Serializable]
[XmlType("quest")]
public class QuestsTemplate
{
    [XmlAttribute("id")]
    public int id;

    [XmlAttribute("text")]
    public string text;

    [XmlAttribute("reward")]
    public int reward;

    [XmlArray("prev_quests")]
    [XmlArrayItem("prev_quest")]
    public PrevQuest[] prevQuests;

    [XmlArray("next_quests")]
    [XmlArrayItem("next_quest")]
    public NextQuest[] nextQuests;

    /// <summary>
    /// With no XML attribute this field maps to a child element named objective.
    /// </summary>
    public Objective objective;
}

[XmlRoot("prev_quest")]
public class PrevQuest
{
    [XmlAttribute("id")]
    public int id;
}

[XmlRoot("next_quest")]
public class NextQuest
{
    [XmlAttribute("id")]
    public int id;
}

public class Objective
{
    [XmlAttribute("thing")]
    public QuestsType thing;

    [XmlAttribute("template_name")]
    public string template_name;

    [XmlAttribute("count")]
    public int count;
}
