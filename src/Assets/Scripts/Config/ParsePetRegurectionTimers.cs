/*
 * Persists pet resurrection timers in petResTimers.xml as an array of slots, each holding a list
 * of timers with a time and a pet name. When the file is missing, loading creates the folder and
 * writes an empty collection before deserializing. Saving and deleting use
 * Application.persistentDataPath plus /data. The Collection property converts between the
 * in-memory array of lists and wrapper objects the serializer can write.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

[XmlType("pet_ressurection_timer")]
public class PetRessurectionTimer
{
    /// <summary>
    /// Read from and written to the XML attribute start_time.
    /// </summary>
    [XmlAttribute("start_time")]
    public DateTime EndTime;
    [XmlAttribute("dino_name")]
    public string DinoName;
}

[XmlType("pet_resurrection_timers_collection")]
public class PetResurrectionTimersCollection
{
    [XmlIgnore]
    public List<PetRessurectionTimer>[] Timers;

    // XmlSerializer takes no array of lists: each slot's list goes through a wrapper of the same XML shape
    [XmlArray("collection")]
    public PetRessurectionTimerSlot[] Collection
    {
        // Each get wraps the same list objects in new slots. Edits to a list's contents reach
        // Timers, but assigning a new list to a returned slot does not.
        get { return Timers == null ? null : Array.ConvertAll(Timers, t => new PetRessurectionTimerSlot { Timers = t }); }
        // On reading, the serializer assigns the whole array at once, turning each slot's list
        // into one entry of Timers; null stays null.
        set { Timers = value == null ? null : Array.ConvertAll(value, s => s.Timers); }
    }

    private static void NewTestCollections(string path)
    {
        // A new collection has Timers null, so Collection returns null and the file holds only the
        // root element; loading it back leaves Timers null.
        var collection = new PetResurrectionTimersCollection();
        var serializer = new XmlSerializer(typeof(PetResurrectionTimersCollection), new XmlRootAttribute("pet_resurrection_timers_collection"));
        var newFile = new StreamWriter(path + "/petResTimers.xml", false);

        serializer.Serialize(newFile, collection);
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

    public static void SaveTimers(PetResurrectionTimersCollection timers)
    {
        var serializer = new XmlSerializer(typeof(PetResurrectionTimersCollection), new XmlRootAttribute("pet_resurrection_timers_collection"));
        var newFile = new StreamWriter(UnityEngine.Application.persistentDataPath + "/data/petResTimers.xml");
        serializer.Serialize(newFile, timers);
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

/// <summary>
/// Each slot is written under the element name ArrayOfPet_ressurection_timer inside collection,
/// with one pet_ressurection_timer element per timer.
/// </summary>
[XmlType("ArrayOfPet_ressurection_timer")]
public class PetRessurectionTimerSlot
{
    [XmlElement("pet_ressurection_timer")]
    public List<PetRessurectionTimer> Timers = new List<PetRessurectionTimer>();
}
