// Stand-in for PromoHub's banner image cache: plain, a list of cached image urls and files kept in a file in the given folder.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace PromoHubAds.Unity.Common
{
	public class ImageCacheCollection
	{
		const string FileName = "promohub_cache.txt";

		public readonly Dictionary<string, string> Images = new Dictionary<string, string>();
		string folder;

		public static ImageCacheCollection LoadFromPersistentData(string folder)
		{
			var collection = new ImageCacheCollection { folder = folder };
			string path = Path.Combine(folder, FileName);
			if (File.Exists(path))
			{
				foreach (string line in File.ReadAllLines(path))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0)
						collection.Images[line.Substring(0, tab)] = line.Substring(tab + 1);
				}
			}
			return collection;
		}

		public static void SaveCurrentCachedBanners(ImageCacheCollection collection)
		{
			if (collection == null)
				return;
			if (collection.folder == null)
				collection.folder = Application.persistentDataPath + "/data";
			Directory.CreateDirectory(collection.folder);
			var lines = new List<string>();
			foreach (var image in collection.Images)
				lines.Add(image.Key + "\t" + image.Value);
			File.WriteAllLines(Path.Combine(collection.folder, FileName), lines);
		}
	}
}
