/*
 * Deserializes the essences collection XML from a Resources text asset and hands its entries out
 * as a list for the bonus logic. NewTestCollections builds a one-entry sample collection and
 * writes it out with the same root settings.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

[XmlType("essences_collection")] public class EssencesCollection
{
    [XmlElement("essences")] public Essences[] Essences;

    public static EssencesCollection LoadFromTextAsset(string path)
    {
        // path must name a TextAsset in a Resources folder; Resources.Load returns null otherwise,
        // and reading text then throws.
        TextAsset resource = Resources.Load<TextAsset>(path);
        XmlRootAttribute root = new XmlRootAttribute("essences_collection");
        XmlSerializer serializer = new XmlSerializer(typeof(EssencesCollection), root);
        return serializer.Deserialize(new StringReader(resource.text)) as EssencesCollection;
    }
    
    public List<Essences> GetEssences()
    {
        // Returns a fresh list on each call, so callers can change it without touching the
        // Essences array.
        List<Essences> list = new List<Essences>();
        foreach (var essence in Essences)
        {
            list.Add(essence);
        }
        return list;
    }

    private static void NewTestCollections(string path)
    {
        EssencesCollection newColl = new EssencesCollection();
        newColl.Essences = new Essences[1];
        EssencesSource[] sources = new EssencesSource[1];
        sources[0] = new EssencesSource
        {
            Name = EssenceSourceEnum.shop,
            Awards = new EssencesAwards[2]
        };
        sources[0].Awards[0] = new EssencesAwards
        {
            Name = "AwardsName1",
            CountIssued = 2,
            CountRequired = 2
        };
        sources[0].Awards[1] = new EssencesAwards
        {
            Name = "AwardsName1",
            CountIssued = 1,
            CountRequired = 1
        };
        newColl.Essences[0] = new Essences
        {
            Name = "EssencesName1",
            Source = sources
        };
        XmlSerializer xmlSerializer =
            new XmlSerializer(typeof(EssencesCollection), new XmlRootAttribute("essences_collection"));
        // The directory and file paths are joined by plain concatenation, with no separator added.
        DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath + "essencesdata");
        if (!dir.Exists)
            dir.Create();
        // false means overwrite: an existing file at this path is replaced, not appended to.
        TextWriter textWriter = new StreamWriter(Application.persistentDataPath + "essences" + path, false);
        xmlSerializer.Serialize(textWriter, newColl);
        textWriter.Close();
    }
}
