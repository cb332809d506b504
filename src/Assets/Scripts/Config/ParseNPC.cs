/*
 * NPC templates read from a Unity text asset by XmlSerializer. The code offers lookups by id or
 * name, a filter for tameable NPCs, display and sprite helpers, and two reward rolls. The
 * template's own drops each roll independently against a percent chance, while a drop list picks
 * at most one entry by weight. Taming data holds the required item, a skin and a per-color cost
 * table used for sprite paths and prices.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[XmlType("npc_templates")]
public class NPCCollection
{
    [XmlElement("npc_template")]
    public NPCTemplate[] NPCs;

    public static NPCCollection LoadFromTextAsset(string path)
    {
        var asset = Resources.Load<TextAsset>(path);
        var serializer = new XmlSerializer(typeof(NPCCollection), new XmlRootAttribute("npc_templates"));
        return serializer.Deserialize(new System.IO.StringReader(asset.text)) as NPCCollection;
    }

    /// <summary>
    /// Array.Find returns null when no template has that id, and the first match when ids repeat.
    /// </summary>
    public NPCTemplate GetTemplateById(int id)
    {
        return Array.Find(NPCs, (r) => r.npc_id == id);
    }

    public NPCTemplate GetTemplateByName(string name)
    {
        // Matches when the culture-sensitive CompareTo returns zero; returns null when nothing
        // matches.
        return Array.Find(NPCs, (r) => r.name.CompareTo(name) == 0);
    }

    /// <summary>
    /// An NPC counts as tameable when its tame element has an item attribute. Because tame defaults
    /// to a new instance, a template without a tame element simply fails the check.
    /// </summary>
    public List<NPCTemplate> GetTame()
    {
        var result = new List<NPCTemplate>();
        foreach (var npc in NPCs)
        {
            if (npc.tame.item != null)
            {
                result.Add(npc);
            }
        }
        return result;
    }

    public void PrintArray()
    {
        Debug.Log("NPCCollection Count:" + NPCs.Length);
        foreach (NPCTemplate it in NPCs)
        {
            Debug.Log(it.ToString());
        }
    }
}

[XmlType("npc_template")]
public class NPCTemplate
{
    [XmlAttribute("npc_id")]
    public int npc_id;
    [XmlAttribute("name")]
    public string name;
    /// <summary>
    /// crystal_gacha is kept when the XML has no take attribute.
    /// </summary>
    [XmlAttribute("take")]
    public NPCTakeEnum take = NPCTakeEnum.crystal_gacha;
    [XmlElement("list")]
    public NPCTemplateDropItemList[] list = new NPCTemplateDropItemList[] { };
    [XmlElement("drop_item")]
    public NPCTemplateDropItem[] drop_item = new NPCTemplateDropItem[] { };
    /// <summary>
    /// These fields have no attributes, so they map to child elements named ai, stats and
    /// properties and stay null when those elements are missing.
    /// </summary>
    public NPCAI ai;
    public NPCStats stats;
    public NPCSProperties properties;
    [XmlElement("tame")]
    public NPCTemplateTame tame = new NPCTemplateTame();

    /// <summary>
    /// Returns the cost of the first entry for that color, or 0 when no entry has it.
    /// </summary>
    public int GetColorCost(NPCColorEnum color)
    {
        foreach (var c in tame.colors)
        {
            if (c.color == color)
            {
                return c.cost;
            }
        }
        return 0;
    }

    public string GetNameLocalization()
    {
        return Localization.GetText("#" + name);
    }


    public Sprite GetIcon()
    {
        return MyLoad.sprite(string.Format("UI/Dinosaurs/icon/{0}_icon", name));
    }

    public Sprite GetColorSprite(NPCColorEnum color)
    {
        return MyLoad.sprite(string.Format("UI/Dinosaurs/{0}_{1}", name, color.ToString()));
    }

    public Sprite GetColorSkin(NPCColorEnum color)
    {
        return MyLoad.sprite(string.Format("UI/Dinosaurs/Color/{0}_{1}", tame.skin, color.ToString()));
    }

    public override string ToString()
    {
        string res = string.Empty;
        res += " id " + npc_id;
        res += " name " + name;

        foreach (var it in drop_item)
        {
            res += it.ToString();
        }
        return res;
    }

    /// <summary>
    /// Each drop is rolled on its own: chance is a float in [0, 100], and random is a fraction
    /// scaled to percent. Random 0.25 succeeds when the roll is at most 25, and the default of 1
    /// always succeeds. One reward can therefore hold several drops or none.
    /// </summary>
    public RouletteAwards GetReward()
    {
        RouletteAwards res = new RouletteAwards();

        if (drop_item != null)
        {
            foreach (var d in drop_item)
            {
                float chance = UnityEngine.Random.Range(0.0f, 100.0f);
                var random = d.random * 100;
                if (chance <= random)
                {
                    res.AddItem(d.name, d.amount);
                }
            }
        }
        return res;
    }
}

[XmlType("list")]
public class NPCTemplateDropItemList
{
    [XmlElement("drop_item")]
    public NPCTemplateDropItem[] items;

    public override string ToString()
    {
        string res = string.Empty;
        foreach (NPCTemplateDropItem d in items)
        {
            res += d.ToString();
        }
        return res;
    }

    /// <summary>
    /// Picks one entry by weight: roll is an integer from 1 to the weight sum inclusive, and
    /// weights are subtracted in order until it reaches 0 or below. With weights 3 and 1, rolls 1
    /// to 3 give the first item and 4 gives the second. When the sum is 0, the roll stays 1 and
    /// nothing is added.
    /// </summary>
    public RouletteAwards GetReward()
    {
        int weightSumm = GetWeight();
        int roll = UnityEngine.Random.Range(1, weightSumm + 1);
        RouletteAwards res = new RouletteAwards();
        if (items != null)
        {
            foreach (var d in items)
            {
                roll -= d.weight;
                if (roll <= 0)
                {
                    res.AddItem(d.name, d.amount);
                    break;
                }
            }
        }
        return res;
    }

    /// <summary>
    /// Sum of all entry weights, or 0 when items is null.
    /// </summary>
    private int GetWeight()
    {
        int weight = 0;
        if (items != null)
        {
            foreach (var d in items)
            {
                weight += d.weight;
            }
        }
        return weight;
    }
}

public class NPCAI
{
    [XmlAttribute("type")]
    public NPCAIEnum type;

    public override string ToString()
    {
        string res = "AI:";
        res += " type " + type.ToString();
        return res;
    }

}

public class NPCStats
{
    [XmlAttribute("max_hp")]
    public int max_hp;
    [XmlAttribute("walk_speed")]
    public int walk_speed;
    [XmlAttribute("run_speed")]
    public int run_speed;
    [XmlAttribute("fly_speed")]
    public int fly_speed;
    [XmlAttribute("attack")]
    public int attack;
    /// <summary>
    /// Stays 1000 when the XML omits attack_speed.
    /// </summary>
    [XmlAttribute("attack_speed")]
    public float attack_speed = 1000;

    public override string ToString()
    {
        string res = "Stats:";
        res += " max_hp " + max_hp.ToString();
        res += " walk_speed " + walk_speed.ToString();
        res += " run_speed " + run_speed.ToString();
        res += " attack " + attack.ToString();
        res += " attack_speed " + attack_speed.ToString();
        return res;
    }

}

public class NPCSProperties
{
    [XmlAttribute("spawn_radius")]
    public int spawn_radius;
    [XmlAttribute("stopping_distance")]
    public int stopping_distance;
    [XmlAttribute("danger_distance")]
    public int danger_distance;
    [XmlAttribute("despawn_delay")]
    public int despawn_delay;
    /// <summary>
    /// Stays 300 when the XML omits respawn_time.
    /// </summary>
    [XmlAttribute("respawn_time")]
    public int respawn_time = 300;
}


[XmlType("drop_item")]
public class NPCTemplateDropItem
{
    [XmlAttribute("name")]
    public string name;
    [XmlAttribute("amount")]
    public int amount;
    /// <summary>
    /// The chance as a fraction of 1, which NPCTemplate.GetReward scales to percent; the default of
    /// 1 makes the drop certain.
    /// </summary>
    [XmlAttribute("random")]
    public float random = 1;
    /// <summary>
    /// Read by the weighted pick in NPCTemplateDropItemList; NPCTemplate.GetReward ignores it.
    /// </summary>
    [XmlAttribute("weight")]
    public int weight;

    public override string ToString()
    {
        string res = "Drop Item:";
        res += " name " + name.ToString();
        res += " amount " + amount.ToString();
        res += " random " + random.ToString();
        res += " weight " + weight.ToString();
        return res;
    }
}

[XmlType("tame")]
public class NPCTemplateTame
{
    /// <summary>
    /// Null when the attribute is absent, which GetTame reads as not tameable.
    /// </summary>
    [XmlAttribute("item")]
    public string item;
    [XmlAttribute("count")]
    public int count;
    [XmlAttribute("resurrect")]
    public int resurrect;
    [XmlAttribute("can_attack")]
    public bool can_attack = true;
    [XmlAttribute("can_ride")]
    public bool can_ride = true;
    [XmlAttribute("can_fly")]
    public bool can_fly = false;
    [XmlAttribute("can_swim")]
    public bool canSwim = false;
    [XmlAttribute("can_underwater")]
    public bool canUnderwater = false;
    [XmlAttribute("can_bottom")]
    public bool canBottom = false;
    [XmlAttribute("res_time")]
    public float ResTime;
    [XmlAttribute("skin")]
    public NPCSkinEnum skin;
    /// <summary>
    /// Searched in order by GetColorCost, so a repeated color uses its first cost.
    /// </summary>
    [XmlElement("colors")]
    public NPCTemplateTameColor[] colors;

}

[XmlType("colors")]
public class NPCTemplateTameColor
{
    [XmlAttribute("color")]
    public NPCColorEnum color;
    [XmlAttribute("cost")]
    public int cost;
}
