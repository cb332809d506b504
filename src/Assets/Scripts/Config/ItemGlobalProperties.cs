using System;
using System.Xml.Serialization;

// The item types counted as armor (worn down by hits taken) and as weapons, each with its coefficient:
// <properties armor_k="" weapon_k=""><armor><type>Helmet</type>...</armor><weapon><type>Axe</type>...</weapon></properties>
public class ItemGlobalProperties
{
    [XmlAttribute("armor_k")]
    public float armorK = 1;
    [XmlAttribute("weapon_k")]
    public float weaponK = 1;

    [XmlArray("armor"), XmlArrayItem("type")]
    public WeaponType[] armor = new WeaponType[0];

    [XmlArray("weapon"), XmlArrayItem("type")]
    public WeaponType[] weapon = new WeaponType[0];

    public bool ContainsInList(ItemGlobalPropertiesListType list, WeaponType type)
    {
        WeaponType[] types = list == ItemGlobalPropertiesListType.armor ? armor : weapon;
        return Array.IndexOf(types, type) >= 0;
    }

    public float GetK(ItemGlobalPropertiesListType list)
    {
        return list == ItemGlobalPropertiesListType.armor ? armorK : weaponK;
    }
}
