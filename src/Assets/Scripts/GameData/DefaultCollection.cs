/*
 * Holds global balance defaults read from an XML document whose root is "default". Each public
 * field maps to a child element of the same name, and XmlSerializer leaves any field missing from
 * the XML at 0. The values are read-only data for the rest of the game, such as the resource
 * collect speed used for animation timing.
 */
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

[XmlType("default")]
public class DefaultCollection
{
    public float ArmorK;
    public float WeaponK;
    public float DEFAULT_HP;
    public float DEFAULT_FOOD;
    public float DEFAULT_OXYGEN;    
    public float DEFAULT_ATTACK;
    public float DEFAULT_ATTACK_SPEED;
    public float DEFAULT_ATTACK_RANGE;    
    public float DEFAULT_ATTACK_RANGE_WATER_KOEFF;
    public float DEFAULT_DEFENSE;    
    public float RESOURCE_COLLECT_SPEED;
    public float NPC_ATTACK_DELAY;
    public float ADS_TIMER;
    public float ADS_TIMER_SHOW;

    /// <summary>
    /// path is a Resources path without an extension, as Resources.Load expects.
    /// </summary>
    public static DefaultCollection LoadFromTextAsset(string path)
    {
        TextAsset ta = Resources.Load<TextAsset>(path);

        return LoadFromText(ta.text);
    }

    public static DefaultCollection LoadFromText(string text)
    {
        var serializer = new XmlSerializer(typeof(DefaultCollection), new XmlRootAttribute("default"));
        return serializer.Deserialize(new StringReader(text)) as DefaultCollection;
    }
    
    /// <summary>
    /// Lists twelve of the fields, one per line; DEFAULT_OXYGEN and
    /// DEFAULT_ATTACK_RANGE_WATER_KOEFF are not printed.
    /// </summary>
    public override string ToString()
    {
        string s = "DefaultCollection: ";
        s += " ArmorK: " + this.ArmorK + "\n";
        s += " WeaponK: " + this.WeaponK + "\n";
        s += " DEFAULT_HP: " + this.DEFAULT_HP + "\n";
        s += " DEFAULT_FOOD: " + this.DEFAULT_FOOD + "\n";
        s += " DEFAULT_ATTACK: " + this.DEFAULT_ATTACK + "\n";
        s += " DEFAULT_ATTACK_SPEED: " + this.DEFAULT_ATTACK_SPEED + "\n";
        s += " DEFAULT_ATTACK_RANGE: " + this.DEFAULT_ATTACK_RANGE + "\n";
        s += " DEFAULT_DEFENSE: " + this.DEFAULT_DEFENSE + "\n";
        s += " RESOURCE_COLLECT_SPEED: " + this.RESOURCE_COLLECT_SPEED + "\n";
        s += " NPC_ATTACK_DELAY: " + this.NPC_ATTACK_DELAY + "\n";
        s += " ADS_TIMER: " + this.ADS_TIMER + "\n";
        s += " ADS_TIMER_SHOW: " + this.ADS_TIMER_SHOW + "\n";

        return s;
    }
}
