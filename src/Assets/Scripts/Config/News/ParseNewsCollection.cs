/*
 * Reads a news catalogue bundled as a Unity text asset into XmlSerializer-mapped arrays and hands
 * out a copied list of its entries. A private helper builds a two-entry sample collection and
 * writes it to persistent storage.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Assets.Scripts.Parse.NewsCollection
{
    [XmlType("news_collection")]
    public class NewsCollection
    {
        [XmlArray("news")]
        public News[] News;
        [XmlAttribute("shelf_life")]
        public int Shelf_life;

        public static NewsCollection LoadFromTextAsset(string path)
        {
            // Resources.Load takes a path relative to a Resources folder, without extension. The
            // root name passed to the serializer has to match the asset's top element.
            var asset = UnityEngine.Resources.Load<UnityEngine.TextAsset>(path);
            var s = new XmlSerializer(typeof(NewsCollection), new XmlRootAttribute("news_collection"));
            return s.Deserialize(new StringReader(asset.text)) as NewsCollection;
        }

        /// <summary>
        /// Returns a fresh list on each call, so changes to it leave the News array untouched.
        /// </summary>
        public List<News> GetNews()
        {
            var res = new List<News>();
            foreach (var news in News)
            {
                res.Add(news);
            }
            return res;
        }

        private static void NewTestCollections(string path)
        {
            var n = new NewsCollection();
            // Both sample entries share one icon name and are stamped with the current time.
            n.News = new News[2];
            n.News[0] = new News { Text = "#BlahBlah1", ImagePath = "kirk", IsNew = true, Link = "abc", Name = "News1", NewsDate = System.DateTime.Now, Title = "Tile1" };
            n.News[1] = new News { Text = "#BlahBlah2", ImagePath = "kirk", IsNew = true, Link = "abc", Name = "News2", NewsDate = System.DateTime.Now, Title = "Tile2" };

            var s = new XmlSerializer(typeof(NewsCollection), new XmlRootAttribute("news_collection"));
            var dir = new DirectoryInfo(UnityEngine.Application.persistentDataPath + "newsdata");

            if (!dir.Exists)
            {
                dir.Create();
            }

            var newFile = new StreamWriter(UnityEngine.Application.persistentDataPath + "news" + path, false);
            s.Serialize(newFile, n);
            newFile.Close();
        }
    }
}
