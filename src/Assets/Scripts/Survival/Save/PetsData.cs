/*
 * Declares an XML pets_data type with player pet and pet collection elements, plus static helpers
 * that read, write and delete balance data as XML with root "balance". When LoadSaveHelper finds
 * no usable file, loading first writes a fresh default BalanceDataCollection and then reads
 * whichever file the helper settled on.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace Survival.Save
{
	[XmlType("pets_data")]
	public class PetsData
	{
		[XmlElement("player_pet")]
		public SavePlayerPet PlayerPet;

		[XmlElement("playet_pets_collection")]
		public SavePlayerPetCollection PetCollection;

        private static void NewTestCollections(string path)
		{
            BalanceDataCollection collection = new BalanceDataCollection();

            XmlSerializer serializer = new XmlSerializer(typeof(BalanceDataCollection), new XmlRootAttribute("balance"));
            // A StreamWriter with append set to false overwrites any existing file at path.
            TextWriter writer = new StreamWriter(path, false);
            serializer.Serialize(writer, collection);
            writer.Close();
        }
        
        public static BalanceDataCollection LoadFromPersistentData(string path)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(BalanceDataCollection), new XmlRootAttribute("balance"));
			var dir = new DirectoryInfo(path);
            if (!dir.Exists)
                dir.Create();
            // Reassigns path to the file the helper chose, so the directory created above comes
            // from the caller's path, but the file read below may not be in it.
            if (!LoadSaveHelper.CheckCurrentAndOld("data/balance", out path, serializer))
            {
                NewTestCollections(path);
            }
            XmlReader reader = XmlReader.Create(path);
			var result = serializer.Deserialize(reader) as BalanceDataCollection;
			reader.Close();
			return result;
		}

		public static void SaveCurrentBalance(BalanceDataCollection balance)
		{
			LoadSaveHelper.SaveWithBackup("balance", balance, "data/balance");
		}

		public static void DeleteBalance()
		{
			FileInfo file = new FileInfo(Application.persistentDataPath + "/data/balance.xml");
			if (file.Exists) file.Delete();
		}
	}
}
