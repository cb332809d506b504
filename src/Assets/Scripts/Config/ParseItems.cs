/*
 * Item templates loaded from XML: identity, equip slot, weapon type, stack size, stats, stat
 * modifiers, heal actions and base durability. GetInfoLocalization builds display text from
 * localization keys made from the item name and stat names. It joins the description, actions,
 * stats, extras and durability, in that order. Durability is scaled by a factor chosen from the
 * global armor and weapon type lists in ParseObjects.instance, so those must be loaded before
 * durability or its text is read. ItemStatModify splits its comma-separated type field into weapon
 * types and item names.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[XmlType("item_template")]
public class ItemTemplate
{
    [XmlAttribute("item_id")]
    public int itemId;
    [XmlAttribute("name")]
    public string itemName;
    [XmlAttribute("slot")]
    public EquipedSlot slot;
    [XmlAttribute("type")]
    public WeaponType type;
    [XmlAttribute("max_stack")]
    public int max_stack;
    /// <summary>
    /// Static, so XmlSerializer skips it and it is never filled from the template file.
    /// </summary>
    public static Dictionary<ItemInventoryType, List<WeaponType>> ItemInventoryCategory;
    /// <summary>
    /// Has no attribute, so it maps to a child element named properties and keeps this empty
    /// instance when that element is missing.
    /// </summary>
    public ItemProperties properties = new ItemProperties();

    [XmlArray("stats"), XmlArrayItem("stat")]
    public ItemStat[] stats = new ItemStat[] { };

    [XmlArray("extra"), XmlArrayItem("stat")]
    public ItemStatModify[] stats_modify = new ItemStatModify[] { };

    [XmlArray("actions"), XmlArrayItem("heal")]
    public ItemActions[] actions = new ItemActions[] { };

    /// <summary>
    /// Base durability as written in XML; the durability property scales it by durabilityMultiK.
    /// </summary>
    [XmlAttribute("durability")]
    public short m_durability;

    /// <summary>
    /// Filled by the first GetIcon call and reused afterwards.
    /// </summary>
    private Sprite _icon;

    public override string ToString()
    {
        string str = string.Empty;

        str += "\n itemId: " + itemId;
        str += "\n itemName: " + itemName;
        str += "\n slot: " + slot;
        str += "\n type: " + type;
        str += "\n max_stack: " + max_stack;
        str += "\n max_stack: " + max_stack;
        str += "\n m_durability: " + m_durability;
        str += "\n durabilityMultiK: " + durabilityMultiK;
        str += "\n durability: " + durability;

        return str;
    }

    /// <summary>
    /// Returns the first stat with that name, or 0 when none matches, so a missing stat and a zero
    /// stat read the same.
    /// </summary>
    public float getStatValue(StatEnum name)
    {
        ItemStat stat = Array.Find(stats,
            (r) => r.name == name);

        return stat != null ? stat.value : 0;
    }


    public string GetNameLocalization()
    {
        return Localization.GetText("#GameIcon" + itemName + "Info");
    }

    public string GetDescriptionLocalization()
    {
        return Localization.GetText("#GameIcon" + itemName + "Info2");
    }

    /// <summary>
    /// Lists only actions with a positive value, one per line; for example, an action with value 20
    /// becomes its #Stat_ text followed by " +20" and a newline.
    /// </summary>
    public string GetActionsLocalization()
    {
        string res = string.Empty;
        foreach (ItemActions action in actions)
        {
            if (action.value > 0)
            {
                res += Localization.GetText("#Stat_" + action.stat) + " +" + action.value + "\n";
            }
        }

        return res;
    }

    public string GetStatsLocalization()
    {
        string res = string.Empty;
        // Attack range and attack speed are left out of the text, and zero or negative values are
        // skipped as well.
        List<StatEnum> skipStats = new List<StatEnum> { StatEnum.ATTACK_RANGE, StatEnum.ATTACK_SPEED };
        foreach (ItemStat stat in stats)
        {
            if (stat.value > 0 && skipStats.Contains(stat.name) == false)
            {
                // Values up to 1 are treated as fractions and shown as a percent: 0.15 prints 15%,
                // exactly 1 prints 100%, and 5 prints plain 5.
                string value = stat.value <= 1 ? string.Format("{0}%", stat.value * 100) : string.Format("{0}", stat.value);
                res += Localization.GetText("#Stat_" + stat.name.ToString()) + " " + value + "\n";
            }
        }

        return res + GetExtraLocalization();
    }

    /// <summary>
    /// Applies the same filter and percent rule as GetStatsLocalization, then adds the localized
    /// weapon types and item names taken from the modifier's type field.
    /// </summary>
    public string GetExtraLocalization()
    {
        string res = string.Empty;
        List<StatEnum> skipStats = new List<StatEnum> { StatEnum.ATTACK_RANGE, StatEnum.ATTACK_SPEED };

        foreach (ItemStatModify stat in stats_modify)
        {
            if (stat.value > 0 && skipStats.Contains(stat.name) == false)
            {
                string value = stat.value <= 1 ? string.Format("{0}%", stat.value * 100) : string.Format("{0}", stat.value);
                res += Localization.GetText("#Stat_" + stat.name.ToString()) + " " + value;

                string str = string.Empty;
                // Weapon-type names and item names come from the same type field, split two ways
                // by the helpers below.
                List<WeaponType> weaponTypes = ItemStatModify.PaseToWeaponTypeList(stat.modify);
                if (weaponTypes.Count > 0)
                {
                    for (int i = 0; i < weaponTypes.Count; i++)
                    {
                        if (i != 0)
                            str += ", ";
                        str += Localization.GetText("#ItemType_" + weaponTypes[i].ToString());
                    }
                }

                List<string> items = ItemStatModify.PaseToStringList(stat.modify);
                if (items.Count > 0)
                {
                    for (int i = 0; i < items.Count; i++)
                    {
                        if (i != 0)
                            str += ", ";
                        // Each item name is looked up in the global item templates so that its
                        // localized name is shown.
                        str += ParseObjects.instance.items.GetTemplate(items[i]).GetNameLocalization();
                    }
                }


                // Adds the parentheses only when some names were collected, so a modifier that
                // names nothing ends with just the newline.
                if (str.Length > 0) str = " (" + str + ")";
                res += str + "\n";
            }
        }
        return res;
    }

    /// <summary>
    /// A positive durability prints its base value; zero or less prints the not-destroyed text for
    /// equippable items and nothing for inventory items.
    /// </summary>
    public string GetDurabilityLocalization()
    {
        if (m_durability > 0)
        {
            return string.Format("{0} {1}", Localization.GetText("#GameDurability"), m_durability); ;
        }
        else
        {
            return is_for_equip ? Localization.GetText("#GameDurabilityNotDestroy") : string.Empty;
        }
    }

    /// <summary>
    /// Takes the current durability in scaled units and divides it by durabilityMultiK to compare
    /// against the base. For example, current 150 with factor 1.5 and base 100 prints 100/100, and
    /// the int cast truncates any fraction.
    /// </summary>
    public string GetDurabilityLocalization(int itemDurability)
    {
        if (m_durability > 0)
        {
            return string.Format("{0} {1}/{2}", Localization.GetText("#GameDurability"), (int)(itemDurability / durabilityMultiK), m_durability); ;
        }
        else
        {
            return is_for_equip ? Localization.GetText("#GameDurabilityNotDestroy") : string.Empty;
        }
    }

    public string GetInfoLocalization()
    {
        string info = GetDescriptionLocalization() + "\n";

        info += GetActionsLocalization();
        info += GetStatsLocalization();
        info += GetDurabilityLocalization();
        info = info.Trim();
        return info;
    }

    /// <summary>
    /// The armor list is checked before the weapon list, so a type found in both gets ArmorK, and a
    /// type in neither scales by 1.
    /// </summary>
    public float durabilityMultiK
    {
        get
        {
            if (ParseObjects.instance.items.Properties.ContainsInList(ItemGlobalPropertiesListType.armor, type))
            {
                return ParseObjects.instance.defaultValue.ArmorK;
            }

            if (ParseObjects.instance.items.Properties.ContainsInList(ItemGlobalPropertiesListType.weapon, type))
            {
                return ParseObjects.instance.defaultValue.WeaponK;
            }

            return 1;
        }
    }

    public short durability
    {
        get
        {
            // The cast back to short truncates; base 75 with factor 1.5 gives 112.5, which becomes
            // 112.
            return (short)(m_durability * durabilityMultiK);
        }
    }

    public Sprite GetIcon()
    {
        if (_icon == null)
        {
            _icon = MyLoad.GetIcon(itemName);
        }
        return _icon;
    }

    public bool forShooting
    {
        get
        {
            return type == WeaponType.Bow;
        }
    }

    public bool is_for_equip
    {
        get
        {
            // Any slot other than Inventory counts as equippable, which switches on the
            // not-destroyed durability text.
            return !(slot == EquipedSlot.Inventory);
        }
    }
}

public class ItemProperties
{
    [XmlAttribute("is_for_building")]
    public bool is_for_build;
    [XmlAttribute("is_for_use")]
    public bool is_for_use;
    [XmlAttribute("despawn_time")]
    public long despawn_time;

}

public class ItemStat
{
    [XmlAttribute("name")]
    public StatEnum name;
    [XmlAttribute("value")]
    public float value;
}

public class ItemStatModify
{
    [XmlAttribute("name")]
    public StatEnum name;
    [XmlAttribute("type")]
    public string modify = String.Empty;
    [XmlAttribute("value")]
    public float value;

    public bool CanModifyType(WeaponType type)
    {
        // An empty type field means the modifier applies to every weapon type.
        if (modify == String.Empty) return true;

        List<WeaponType> class_list = PaseToWeaponTypeList(modify);
        foreach (var _class in class_list)
        {
            if (_class == type)
            {
                return true;
            }
        }
        return false;
    }

    public bool CanModifyItem(string itemName)
    {
        // An empty type field means the modifier applies to every item name; otherwise the name
        // must match one listed part exactly under CompareTo.
        if (modify == String.Empty) return true;

        List<string> items_list = PaseToStringList(modify);
        foreach (var item in items_list)
        {
            if (item.CompareTo(itemName) == 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Enum.Parse also accepts digits, so a part such as "99" parses even when no member has that
    /// value; IsDefined then drops it. Text that names no member throws ArgumentException, and that
    /// part is skipped.
    /// </summary>
    public static List<WeaponType> PaseToWeaponTypeList(string str)
    {
        var res = new List<WeaponType>();
        string[] arrayTypes = str.Split(new char[] { ',' });

        foreach (var type in arrayTypes)
        {
            try
            {
                var weaponType = (WeaponType)Enum.Parse(typeof(WeaponType), type);
                if (Enum.IsDefined(typeof(WeaponType), weaponType))
                {
                    res.Add(weaponType);
                }
            }
            catch (ArgumentException)
            {
            }
        }
        return res;
    }

    /// <summary>
    /// Keeps every part that is not a defined weapon type, whether Enum.Parse throws or it yields
    /// an undefined number, so "Bow,X" yields just "X". It is the complement of
    /// PaseToWeaponTypeList.
    /// </summary>
    public static List<string> PaseToStringList(string str)
    {
        var res = new List<string>();
        string[] array = str.Split(new char[] { ',' });

        foreach (var type in array)
        {
            try
            {
                var weaponType = (WeaponType)Enum.Parse(typeof(WeaponType), type);
                if (Enum.IsDefined(typeof(WeaponType), weaponType) == false)
                {
                    res.Add(type);
                }
            }
            catch (ArgumentException)
            {
                res.Add(type);
            }
        }
        return res;
    }
}

[XmlType("heal")]
public class ItemActions
{
    [XmlAttribute("stat")]
    public StatEnum stat;
    [XmlAttribute("value")]
    public int value;
}
