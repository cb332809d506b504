/*
 * Reads and writes XML save files that keep a backup copy. SaveWithBackup serializes on a
 * background thread to nameTemp.xml. MoveTempSave then checks that the temp file parses before it
 * rotates the current file to nameOld.xml and moves the temp file into its place. Loads use
 * CheckCurrentAndOld, which prefers name.xml and falls back to nameOld.xml. The shared _lock
 * serializes saves. MoveTempSave takes the same lock again on the same thread, and C# locks are
 * reentrant, so this does not block.
 */
using System.IO;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace Survival
{
    public  class LoadSaveHelper
    {
        private static object _lock = new object();

        public LoadSaveHelper()
        {
        }

        private static void SaveData(XmlSerializer serializer, string path, object toSaveObj)
        {
            TextWriter streamWriter = new StreamWriter(path);
            serializer.Serialize(streamWriter, toSaveObj);
            streamWriter.Close();
        }

        /// <summary>
        /// A temp file that fails to deserialize is discarded, leaving the current and Old files
        /// untouched, and an error message is queued through DoOnMainThread.
        /// </summary>
        private static void MoveTempSave(XmlSerializer serializer, string tempSavePath, string pathData, string pathOldData)
        {
            lock (_lock)
            {
                if (LoadSaveHelper.CheckData(tempSavePath, serializer))
                {
                    if (File.Exists(pathData))
                    {
                        // File.Move throws when its target exists, so the previous Old file is
                        // deleted first; File.Delete on a missing file does nothing.
                        File.Delete(pathOldData);
                        File.Move(pathData, pathOldData);
                    }

                    File.Delete(pathData);
                    File.Move(tempSavePath, pathData);
                }
                else
                {
                    File.Delete(tempSavePath);
                    DoOnMainThread.AddAction(() => {
                        WorldEvents.BigSystemMsg(Localization.GetText("#FileSaveErrorMessage"));}
                    );
                }
            }
        }

        public static void SaveWithBackup<T>(string xmlRoot, T dataObj, string path) where T : class,new()
        {
            XmlSerializer serializer = new XmlSerializer(dataObj.GetType(), new XmlRootAttribute(xmlRoot));
            // All three paths derive from the relative name. For example, data/balance gives
            // data/balanceTemp.xml, data/balanceOld.xml and data/balance.xml under
            // persistentDataPath.
            string tempSavePath = string.Format("{0}/{1}Temp.xml", Application.persistentDataPath, path);
            string pathOldData = string.Format("{0}/{1}Old.xml", Application.persistentDataPath, path);
            path = string.Format("{0}/{1}.xml", Application.persistentDataPath, path);
            
            // one save at a time: two saves of a file (Save & Exit, then the scene's unload) share its temp file
            ThreadStart saveThread = () => { lock (_lock) { LoadSaveHelper.SaveData(serializer, tempSavePath, dataObj);
                LoadSaveHelper.MoveTempSave(serializer, tempSavePath, path, pathOldData); } };

            // The lambda holds a reference to dataObj, so the file reflects the object as it is
            // when the thread runs, not as it was when this method was called.
            Thread th = new Thread(saveThread) { IsBackground = true };

            th.Start();
        }

        /// <summary>
        /// A file counts as valid only if it deserializes without any exception. Missing, empty and
        /// malformed files all give false.
        /// </summary>
        private static bool CheckData(string path, XmlSerializer serializer)
        {
            bool success = false;
            try
            {
                using (XmlReader xmlReader = XmlReader.Create(path))
                {
                    serializer.Deserialize(xmlReader);
                }
                success = true;
            }
            catch 
            {
                success = false;
            }

            return success;
        }

        // the file saved by SaveWithBackup, or its Old copy; a new T when neither reads
        public static T LoadWithBackup<T>(string xmlRoot, string directory, string path) where T : class, new()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T), new XmlRootAttribute(xmlRoot));
            Directory.CreateDirectory(directory);
            if (!CheckCurrentAndOld(path, out path, serializer))
            {
                return new T();
            }
            using (XmlReader reader = XmlReader.Create(path))
            {
                return serializer.Deserialize(reader) as T;
            }
        }

        public static bool CheckCurrentAndOld(string path, out string actualPath, XmlSerializer serializer)
        {
            string oldSavePath = string.Format("{0}/{1}Old.xml", Application.persistentDataPath, path);
            path = string.Format("{0}/{1}.xml", Application.persistentDataPath, path);
            FileInfo fileInfo = new FileInfo(path);
            // actualPath is set to the current file before the checks, so on false it still names
            // name.xml, where callers write a fresh file.
            actualPath = path;
            if (!fileInfo.Exists || !CheckData(path, serializer))
            {
                fileInfo = new FileInfo(oldSavePath);
                if (!fileInfo.Exists || !CheckData(oldSavePath, serializer))
                {
                    return false;
                }
                actualPath = oldSavePath;
            }
            return true;
        }
    }
}
