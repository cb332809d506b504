/*
 * Keeps the player's current news list in currentNews.xml and reads it back with XmlSerializer.
 * When the directory or file is absent, loading first creates the directory and an empty file, so
 * a first run deserializes an empty list. Saving and deleting build their own path from
 * Application.persistentDataPath plus /data.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

[XmlType("current_user_news")]
public class CurrentUserNews
{
    [XmlArray("current_news")]
    public News[] CurrentNews;

    public static CurrentUserNews LoadFromPersistentData(string path)
    {
        DirectoryInfo dir = new DirectoryInfo(path);

        if (!dir.Exists)
        {
            dir.Create();
        }

        FileInfo file = new FileInfo(path + "/currentNews.xml");

        if (!file.Exists)
        {
            NewTestCollections(path);
        }

        // The root name given here must match the one used when writing, or Deserialize throws on
        // the root element.
        XmlSerializer serializer = new XmlSerializer(typeof(CurrentUserNews), new XmlRootAttribute("current_user_news"));
        System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(path + "/currentNews.xml");
        var result = serializer.Deserialize(xmlReader) as CurrentUserNews;
        xmlReader.Close();
        return result;
    }

    /// <summary>
    /// Copies the array into a new list, so callers can add or remove entries without changing
    /// CurrentNews.
    /// </summary>
    public List<News> GetNews()
    {
        var res = new List<News>();
        foreach (var news in CurrentNews)
        {
            res.Add(news);
        }
        return res;
    }

    public static void SaveCurrentUserNews(CurrentUserNews news)
    {
        var s = new XmlSerializer(typeof(CurrentUserNews), new XmlRootAttribute("current_user_news"));
        var newFile = new StreamWriter(UnityEngine.Application.persistentDataPath + "/data/currentNews.xml");
        s.Serialize(newFile, news);
        newFile.Close();
    }

    /// <summary>
    /// Writes a collection with a zero-length array, which serializes as an empty current_news
    /// element that the loader reads back as an empty array.
    /// </summary>
    private static void NewTestCollections(string path)
    {
        var c = new CurrentUserNews();
        c.CurrentNews = new News[0];

        var s = new XmlSerializer(typeof(CurrentUserNews), new XmlRootAttribute("current_user_news"));
        var newFile = new StreamWriter(path + "/currentNews.xml", false);
        s.Serialize(newFile, c);
        newFile.Close();
    }

    public static void DeleteCurrentNews()
    {
        FileInfo file = new FileInfo(UnityEngine.Application.persistentDataPath + "/data/currentNews.xml");

        if (file.Exists)
        {
            file.Delete();
        }
    }
}
