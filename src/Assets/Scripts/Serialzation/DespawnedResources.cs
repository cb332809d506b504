using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.IO;
using Survival;
/// <summary>
/// Serialize for DespawnedResources file.
/// </summary>
[XmlTypeAttribute("despawned_resources")]
public class DespawnedResCollection
{
    /// <summary>
    /// Flat array of despawend resources by soft current world.
    /// </summary>
    [XmlArray("list")]
    public List<ResourceDespawed> DespawnResource;
    /// <summary>
    /// Create empty DespawnedResources file
    /// </summary>
    /// <param name="path">Path of save file</param>
    private static void NewTestCollections(string path)
    {
        DespawnedResCollection collection = new DespawnedResCollection();
        // An empty list is written as an empty list element, so loading this file gives an empty
        // list rather than null.
        collection.DespawnResource = new List<ResourceDespawed>();
        // The root name here must match the one used for loading and for SaveWithBackup, or the
        // saved file will not deserialize.
        XmlSerializer serializer = new XmlSerializer(typeof(DespawnedResCollection), new XmlRootAttribute("despawned_resources"));
        TextWriter writer = new StreamWriter(path);
        serializer.Serialize(writer, collection);
        writer.Close();
    }
    /// <summary>
    /// Load DespawnedResources file,
    /// if file not exist create new DespawnedResources file and return empty DespawnedResources collection.
    /// </summary>
    /// <param name="path">Path of file.</param>
    /// <returns>Object DespawnedResources,Null if file not exist.</returns>
    public static DespawnedResCollection LoadFromPersistentData(string path)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(DespawnedResCollection), new XmlRootAttribute("despawned_resources"));
        // The argument is treated as a directory and created if it is missing.
        DirectoryInfo info = new DirectoryInfo(path);
        if (!info.Exists)
        {
            info.Create();
        }
        // The path is reassigned here; from this point it names the file to read, not the
        // directory created above.
        if (!LoadSaveHelper.CheckCurrentAndOld("data/despawnedRes", out path, serializer))
        {
            // If the check fails, an empty file is written first, so the read below has a file to
            // open.
            NewTestCollections(path);
        }
        System.Xml.XmlReader reader = System.Xml.XmlReader.Create(path);
        var collection = serializer.Deserialize(reader) as DespawnedResCollection;
        reader.Close();
        return collection;
    }

    public static void SaveCurrentUserDespawnedRes(DespawnedResCollection res)
    {
        LoadSaveHelper.SaveWithBackup("despawned_resources", res, "data/despawnedRes");
    }

    public static void DeleteCurrentDespawned()
    {
        // Both the current file and its Old copy are removed.
        FileInfo info = new FileInfo(UnityEngine.Application.persistentDataPath + "/data/despawnedRes.xml");
        if (info.Exists)
        {
            info.Delete();
        }
        info = new FileInfo(UnityEngine.Application.persistentDataPath + "/data/despawnedResOld.xml");
        if (info.Exists)
        {
            info.Delete();
        }
    }
}
/// <summary>
/// Class to check that two ResourceDespawed are the same
/// </summary>
public class DespawnResourcesNameComparer : IEqualityComparer<ResourceDespawed>
{
    /// <summary>
    /// Equals check that both instances have the same id
    /// </summary>
    public bool Equals(ResourceDespawed x, ResourceDespawed y)
    {
        // A null on either side is never equal, not even to another null.
        if (x == null || y == null)
            return false;

        // Only the id is compared and time is ignored, so a set using this comparer keeps one
        // entry per id.
        if (x.id == y.id)
            return true;

        return false;
    }

    /// <summary>
    /// HashCode by id
    /// </summary>
    public int GetHashCode(ResourceDespawed resource)
    {
        // Null hashes to 0 instead of throwing.
        if (Object.ReferenceEquals(resource, null))
            return 0;

        return resource.id.GetHashCode();
    }
}
/// <summary>
/// Serialize item for DespawnedResources file.
/// </summary>
[Serializable]
[XmlTypeAttribute("despawned_res")]
public class ResourceDespawed
{
    /// <summary>
    /// Unique id of resource from file wolrd cell.
    /// 
    /// Cell create when release build, and update when new resource add or remove from cell.
    /// </summary>
    [XmlAttribute("id")]
    public int id;
    /// <summary>
    /// Time of resource respawn after destroy.
    /// </summary>
    [XmlAttribute("time")]
    public long time;
    /// <summary>
    /// Serialize
    /// </summary>
    public ResourceDespawed()
    {

    }
    /// <summary>
    /// Create instance of DespawnedResources file item.
    /// </summary>
    /// <param name="id">Unique id of resource from file wolrd cell.</param>
    /// <param name="time">Time of resource respawn after destroy.</param>
    public ResourceDespawed(int id, long time)
    {
        this.id = id;
        this.time = time;
    }
}
