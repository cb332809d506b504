/*
 * Persists the player's balance as XML under the persistent data path. LoadFromPersistentData
 * reads the current file, or its Old backup through LoadSaveHelper. When neither parses, it writes
 * a fresh file seeded from PlayerPrefs and then reads that back. Saving goes through
 * SaveWithBackup, which writes on a background thread.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace Survival.Save
{
    public class BalanceCollection
	{
	}

	[XmlType("balance")]
	public class BalanceDataCollection
	{
		[XmlAttribute("golds")]
		public float Golds;

		[XmlAttribute("crystal_eggs")]
		public float CrystalEggs;

		[XmlAttribute("ancillary")]
		public float Ancillary;

		[XmlAttribute("noads")]
		public bool NoAds;

		[XmlAttribute("pixelmod")]
		public bool PixelMod;

		public BalanceDataCollection()
		{
		}

		private static void NewTestCollections(string path)
		{
			BalanceDataCollection balanceDataCollection = new BalanceDataCollection();
			balanceDataCollection.CrystalEggs = PlayerPrefs.GetFloat("BalanceCrystalEgg", 0f);
			balanceDataCollection.Golds = PlayerPrefs.GetFloat("BalanceGold", 0f);
			balanceDataCollection.Ancillary = PlayerPrefs.GetFloat("BalanceAncillary", 0f);
			// Writes 0 for the noAds key when it is absent, so NoAds starts false and only a
			// stored 1 turns it on.
			if (!PlayerPrefs.HasKey("Balance.noAds"))
			{
				PlayerPrefs.SetInt("Balance.noAds", 0);
				PlayerPrefs.Save();
			}
			balanceDataCollection.NoAds = (PlayerPrefs.GetInt("Balance.noAds") != 1 ? false : true);
			balanceDataCollection.PixelMod = false;
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(BalanceDataCollection), new XmlRootAttribute("balance"));
			TextWriter streamWriter = new StreamWriter(path, false);
			xmlSerializer.Serialize(streamWriter, balanceDataCollection);
			streamWriter.Close();
		}

        public static BalanceDataCollection LoadFromPersistentData(string path)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(BalanceDataCollection), new XmlRootAttribute("balance"));
            // The argument is used only as a directory to create; CheckCurrentAndOld then
            // overwrites it with the resolved file path.
            DirectoryInfo directoryInfo = new DirectoryInfo(path);
            if (!directoryInfo.Exists)
            {
                directoryInfo.Create();
            }
            // On false, path still holds the current file path, data/balance.xml, so the seeded
            // file is written there and then read below.
            if (!Survival.LoadSaveHelper.CheckCurrentAndOld("data/balance", out path, xmlSerializer))
            {
                NewTestCollections(path);
            }
            XmlReader xmlReader = XmlReader.Create(path);
            BalanceDataCollection deserialize = xmlSerializer.Deserialize(xmlReader) as BalanceDataCollection;
            xmlReader.Close();
            return deserialize;
        }

		public static void SaveCurrentBalance(BalanceDataCollection balance)
		{
			Survival.LoadSaveHelper.SaveWithBackup<BalanceDataCollection>("balance", balance, "data/balance");
		}

		/// <summary>
		/// Removes only balance.xml. balanceOld.xml stays, so a later LoadFromPersistentData can
		/// fall back to it.
		/// </summary>
		public static void DeleteBalance()
		{
			FileInfo fileInfo = new FileInfo(string.Concat(Application.persistentDataPath, "/data/balance.xml"));
			if (fileInfo.Exists)
			{
				fileInfo.Delete();
			}
		}
	}
}
