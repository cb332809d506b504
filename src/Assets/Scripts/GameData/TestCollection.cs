/*
 * Holds test flags read from a Resources XML file with root "test", one boolean element per field,
 * each false when omitted; ToString returns only a fixed header, not the flag values.
 */
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

[XmlType("test")]
public class TestCollection
{
    public bool DAILY_REWARD;
    public bool ATTACKED_DINO;
    public bool ATTACKED_PLAYER;
    public bool ATTACKED_RESOURCE;
    public bool DURABILITY_ITEM;
    public bool PLAYER_STATS;

    public static TestCollection LoadFromTextAsset(string path)
    {
        TextAsset ta = Resources.Load<TextAsset>(path);

        var serializer = new XmlSerializer(typeof(TestCollection), new XmlRootAttribute("test"));
        return serializer.Deserialize(new StringReader(ta.text)) as TestCollection;
    }
    
    public override string ToString()
    {
        return "TestCollection: ";
    }
}
