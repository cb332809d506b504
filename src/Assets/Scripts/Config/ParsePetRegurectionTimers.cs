using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

[XmlType("pet_ressurection_timer")]
public class PetRessurectionTimer
{
    [XmlAttribute("start_time")]
    public DateTime EndTime;
    [XmlAttribute("dino_name")]
    public string DinoName;
}

[XmlType("pet_resurrection_timers_collection")]
public class PetResurrectionTimersCollection
{
    [XmlArray("collection")]
    public List<PetRessurectionTimer>[] Timers;

    private static void NewTestCollections(string path)
    {
        var c = new PetResurrectionTimersCollection();
        var s = new XmlSerializer(typeof(PetResurrectionTimersCollection), new XmlRootAttribute("pet_resurrection_timers_collection"));
        var newFile = new StreamWriter(path + "/petResTimers.xml", false);

        s.Serialize(newFile, c);
        newFile.Close();
    }

    public static PetResurrectionTimersCollection LoadFromPersistentData(string path)
    {
        DirectoryInfo dir = new DirectoryInfo(path);

        if (!dir.Exists)
        {
            dir.Create();
        }

        FileInfo file = new FileInfo(path + "/petResTimers.xml");

        if (!file.Exists)
        {
            NewTestCollections(path);
        }

        XmlSerializer serializer = new XmlSerializer(typeof(PetResurrectionTimersCollection), new XmlRootAttribute("pet_resurrection_timers_collection"));
        System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(path + "/petResTimers.xml");
        var result = serializer.Deserialize(xmlReader) as PetResurrectionTimersCollection;
        xmlReader.Close();
        return result;

    }

    public static void SaveTimers(PetResurrectionTimersCollection offers)
    {
        var s = new XmlSerializer(typeof(PetResurrectionTimersCollection), new XmlRootAttribute("pet_resurrection_timers_collection"));
        var newFile = new StreamWriter(UnityEngine.Application.persistentDataPath + "/data/petResTimers.xml");
        s.Serialize(newFile, offers);
        newFile.Close();
    }

    public static void DeleteCurrentTimers()
    {
        FileInfo file = new FileInfo(UnityEngine.Application.persistentDataPath + "/data/petResTimers.xml");

        if (file.Exists)
        {
            file.Delete();
        }
    }
}
