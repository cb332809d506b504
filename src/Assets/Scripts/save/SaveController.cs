/*
 * Writes and reads per-slot game saves as BinaryFormatter-serialized SaveLoad graphs under
 * Application.persistentDataPath, keeps the slot's previous file as an "Old" backup, and can also
 * push the same bytes to Google Play Games cloud saves. The chosen slot index is kept in
 * PlayerPrefs under separate keys for low-quality (pixel) mode and normal mode, and
 * QualityManager.isLow picks between them. Save serializes on the caller's thread. A background
 * thread then writes a shared temp file and, under one static lock, checks that the file
 * deserializes before rotating it into place. Cloud work is queued to the main thread through
 * DoOnMainThread. The cloud load and slot-dialog entry points answer with null callbacks and start
 * a login when the player is not authenticated on the Google market.
 */
using Survival.Interface.Game.Quests;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;

public class SaveController
{
    const string SAVE_PREFIX = "Save";

    private static bool isDebug = false;

    /// <summary>
    /// -1 means "not read yet". PlayerPrefs also returns -1 when no key is stored, so -1 can mean
    /// no slot was ever chosen, and in that case the getters read PlayerPrefs again on every call.
    /// </summary>
    private static int _currentSlot = -1;
    private static int _currentPixelSlot = -1;

    /// <summary>
    /// Resolves to the pixel-mode or normal-mode slot based on QualityManager.isLow at the moment
    /// of the call. The setter writes PlayerPrefs and flushes at once.
    /// </summary>
    public static int CurrentSlot
    {
        get
        {
            if (QualityManager.isLow)
            {
                if (_currentPixelSlot == -1)
                    _currentPixelSlot = PlayerPrefs.GetInt("CurrentPixelSlot", -1);
                return _currentPixelSlot;
            }
            else
            {
                if (_currentSlot == -1)
                    _currentSlot = PlayerPrefs.GetInt("CurrentSlot", -1);
                return _currentSlot;
            }
        }
        set
        {
            if (QualityManager.isLow)
            {
                _currentPixelSlot = value;
                PlayerPrefs.SetInt("CurrentPixelSlot", _currentPixelSlot);
                PlayerPrefs.Save();
            }
            else
            {
                _currentSlot = value;
                PlayerPrefs.SetInt("CurrentSlot", _currentSlot);
                PlayerPrefs.Save();
            }
        }
    }

    /// <summary>
    /// Reads the pixel-mode slot whatever the current quality setting, using the same lazy cache as
    /// CurrentSlot.
    /// </summary>
    public static int CurrentPixelSlot
    {
        get
        {
            if (_currentPixelSlot == -1)
                _currentPixelSlot = PlayerPrefs.GetInt("CurrentPixelSlot", -1);
            return _currentPixelSlot;
        }
    }

    /// <summary>
    /// Reads the normal-mode slot whatever the current quality setting.
    /// </summary>
    public static int CurrentNormalSlot
    {
        get
        {
            if (_currentSlot == -1)
                _currentSlot = PlayerPrefs.GetInt("CurrentSlot", -1);
            return _currentSlot;
        }
    }

    /// <summary>
    /// Null data does nothing. The object is serialized right here, so later changes to data do not
    /// reach the file, and only the disk write runs on the background thread.
    /// </summary>
    public static void Save(int selectSlot, SaveLoad data, bool onCloud = false)
    {
        if (data == null)
            return;

        string path = GetPathData(selectSlot);
        string pathPNG = GetPathPNG(selectSlot);
        // The file currently at path is moved here by MoveTempSave before the new save takes its
        // place.
        string pathOld = GetPathOldData(selectSlot);
        if (isDebug)
        {
            MyDebug.Log("Save to data :" + path);
            MyDebug.Log("Save to png :" + pathPNG);
        }
        byte[] saveData = ObjectToByteArray(data);

        // Every slot uses this one temp path, which is why the write-then-move sequence runs under
        // _lock.
        var tempSavePath = string.Format("{0}/{1}.bin", Application.persistentDataPath, "tempSaveSlot");
        // one save at a time: every slot's save goes through the one temp file (a new game saves twice at once)
        ThreadStart tStart = () => { lock (_lock) { SaveByte(saveData, tempSavePath); MoveTempSave(tempSavePath, path, pathOld); } };
        // A background thread does not keep the process alive, so a write still in progress at
        // shutdown may not finish.
        var th = new Thread(tStart) {IsBackground = true};

        th.Start();
        // The toast is pushed as soon as the thread starts, without waiting for the write or its
        // check.
        PushController.ToastNotification(Localization.GetText("#GameSaved"));

        // The cloud upload is queued to the main thread. It needs an authenticated Google build
        // and a cloud file name stored earlier through SetCloudFileName for this slot.
        if (onCloud)
        {
            Debug.Log("CloudSave");
            DoOnMainThread.AddAction(() =>
            {
                if (GPGSLogin.authenticated && BuildSettings.Market == TargetMarket.GOOGLE)
                {
                    var cloudFileName = GetCloudFileName(selectSlot);
                    Debug.Log("cloudFileName: " + cloudFileName);
                    if (isDebug)
                        MyDebug.Log("Save to cloud :" + cloudFileName);
                    // GetCloudFileName gives an empty string for a slot that never got a cloud
                    // name, so such slots skip the upload.
                    if (cloudFileName != string.Empty)
                    {
                        var logoPath = Application.streamingAssetsPath + "/logo_cloud.png";
                        var www = new WWW(logoPath);
                        // Waits in place until the request completes so the logo bytes can be
                        // passed to the upload in the same call.
                        while (!www.isDone)
                        {
                        }

                        var logoBytes = www.bytes;
                        // Cover time for the cloud entry is the saved statistic time, read as
                        // seconds. GetStatisticTime can create data.playerStatistic if it is null.
                        var time = TimeSpan.FromSeconds(data.GetStatisticTime());
                        GPGSSave.SaveToCloud(cloudFileName, saveData, logoBytes, time);
                    }
                }
            });
        }
        else
            Debug.Log("NonCloudSave");
    }

    // Load from disk
    public static bool LoadFromDisk(int selectSlot, out SaveLoad data)
    {
        // A missing file, an empty file or failed deserialization all leave data null and return
        // false.
        string path = GetPathData(selectSlot);
        byte[] bytes = LoadByte(path);
        data = ByteArrayObjectTo(bytes);
        return data != null;
    }

    /// <summary>
    /// Reads the backup that MoveTempSave leaves behind, with the same null and false handling as
    /// LoadFromDisk.
    /// </summary>
    public static bool LoadFromDiskOld(int selectSlot, out SaveLoad data)
    {
        string path = GetPathOldData(selectSlot);
        byte[] bytes = LoadByte(path);
        data = ByteArrayObjectTo(bytes);
        return data != null;
    }

    // Load from cloud
    public static void LoadFromCloud(int selectSlot, Action<SaveLoad> callbackData, Action<string> callbackURL)
    {
        // Both callbacks get null at once, before the login attempt, so the caller must request
        // the load again after signing in.
        if (!GPGSLogin.authenticated || BuildSettings.Market != TargetMarket.GOOGLE)
        {
            callbackData(null);
            callbackURL(null);
            GPGSLogin.Login();
            return;
        }

        string cloudFileName = GetCloudFileName(selectSlot);
        GPGSSave.LoadFromCloud(cloudFileName, callbackData, callbackURL);
    }

    // Open dialog
    public static void SelectSlotToSave(Action<string> callbackFileName)
    {
        // On the fallback path callbackFileName gets null, and a login is started.
        if (!GPGSLogin.authenticated || BuildSettings.Market != TargetMarket.GOOGLE)
        {
            callbackFileName(null);
            GPGSLogin.Login();
            return;
        }

        GPGSSave.SelectSlotToSave(callbackFileName);
    }

    /// <summary>
    /// Has the same null callback and login fallback as SelectSlotToSave, for picking a cloud slot
    /// to load.
    /// </summary>
    public static void SelectSlotToLoad(Action<string> callbackFileName)
    {
        if (!GPGSLogin.authenticated || BuildSettings.Market != TargetMarket.GOOGLE)
        {
            callbackFileName(null);
            GPGSLogin.Login();
            return;
        }

        GPGSSave.SelectSlotToLoad(callbackFileName);
    }

    #region utils

    /// <summary>
    /// Serializes writing and moving of the shared temp file across save threads. MoveTempSave
    /// takes it again inside Save's lock, which C# lock allows on the same thread.
    /// </summary>
    static object _lock = new object();

    /// <summary>
    /// Reads the temp file back and only promotes it if it deserializes. The existing main file
    /// becomes the Old backup (any earlier backup is deleted first), then the temp file becomes the
    /// main file. If the read fails, the main and backup files stay untouched, the temp file is
    /// deleted and an error message is queued.
    /// </summary>
    private static void MoveTempSave(string tempSavePath, string pathData, string pathOldData)
    {
        lock (_lock)
        {
            var slotData = ByteArrayObjectTo(LoadByte(tempSavePath));
            if (slotData != null)
            {
                if (File.Exists(pathData))
                {
                    File.Delete(pathOldData);
                    File.Move(pathData, pathOldData);
                }

                // File.Move throws when the destination exists, so the destination is cleared
                // first.
                File.Delete(pathData);
                File.Move(tempSavePath, pathData);
            }
            else
            {
                File.Delete(tempSavePath);
                DoOnMainThread.AddAction(() => WorldEvents.BigSystemMsg(Localization.GetText("#FileSaveErrorMessage")));
            }
        }
    }

    /// <summary>
    /// Tells whether the current slot, resolved through CurrentSlot, has a backup file.
    /// </summary>
    private static bool IsOldDataExists()
    {
        return File.Exists(GetPathOldData(CurrentSlot));
    }

    /// <summary>
    /// FileMode.Create overwrites any earlier temp file. On any exception, the message is queued to
    /// the main thread, while SaveToDiskError runs on the calling thread, which is the background
    /// thread when called from Save. A partial or missing temp file then fails the check in
    /// MoveTempSave.
    /// </summary>
    public static void SaveByte(byte[] data, string path)
    {
        try
        {
            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                BinaryWriter writer = new BinaryWriter(fs);
                writer.Write(data);
                writer.Close();
            }
        }
        catch
        {
            DoOnMainThread.AddAction(() => WorldEvents.BigSystemMsg(Localization.GetText("#FileSaveErrorMessage")));
            WorldEvents.SaveToDiskError();
        }
    }

    /// <summary>
    /// Gives null for a missing file, which ByteArrayObjectTo treats as no data.
    /// </summary>
    public static byte[] LoadByte(string path)
    {
        if (!File.Exists(path))
            return null;

        return File.ReadAllBytes(path);
    }

    // Convert an object to a byte array
    private static byte[] ObjectToByteArray(SaveLoad data)
    {
        if (data == null)
            return null;
        // BinaryFormatter walks the whole object graph, so every type reachable from SaveLoad must
        // be [Serializable], and [NonSerialized] fields are left out.
        BinaryFormatter bf = new BinaryFormatter();
        using (var ms = new MemoryStream())
        {
            bf.Serialize(ms, data);
            return ms.ToArray();
        }
    }

    private static byte[] TexToByteArraJPG(Texture2D icon)
    {
        // Encodes at JPG quality 50; a null texture gives null.
        if (icon != null)
            return icon.EncodeToJPG(50);
        return null;
    }

    private static byte[] TexToByteArraPNG(Texture2D icon)
    {
        if (icon != null)
            return icon.EncodeToPNG();
        return null;
    }

    // Convert a byte array to an Object
    public static SaveLoad ByteArrayObjectTo(byte[] arrBytes)
    {
        // Null or empty input gives null. Only SerializationException is caught and logged. Other
        // exceptions, such as an InvalidCastException when the stream holds a different root type,
        // reach the caller.
        if (arrBytes == null || arrBytes.Length == 0)
            return null;
        MemoryStream memStream = new MemoryStream();
        BinaryFormatter binForm = new BinaryFormatter();
        memStream.Write(arrBytes, 0, arrBytes.Length);
        memStream.Seek(0, SeekOrigin.Begin);
        SaveLoad data = null;
        try
        {
            data = (SaveLoad) binForm.Deserialize(memStream);
        }
        catch (SerializationException e)
        {
            UnityEngine.Debug.Log(e.ToString());
        }

        return data;
    }

    public static Sprite ByteToSprite(byte[] data)
    {
        if (data == null)
            return null;
        // The screen-sized texture is only a starting size, because LoadImage resizes it to the
        // image's own dimensions. The sprite rect reads tex.width and tex.height after loading so
        // that it covers the whole image, with the pivot at its center.
        Texture2D tex = new Texture2D(Screen.width, Screen.height);
        tex.LoadImage(data);
        return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// Slot 2 gives "Save2", which leads to the files Save2.bin, Save2Old.bin and Save2_Screen.png.
    /// </summary>
    public static string GetSlotName(int selectSlot)
    {
        return string.Format("{0}{1}", SAVE_PREFIX, selectSlot);
    }

    public static string GetPathData(int selectSlot)
    {
        return string.Format("{0}/{1}.bin", Application.persistentDataPath, GetSlotName(selectSlot));
    }

    public static string GetPathOldData(int selectSlot)
    {
        return string.Format("{0}/{1}Old.bin", Application.persistentDataPath, GetSlotName(selectSlot));
    }

    public static string GetPathPNG(int selectSlot)
    {
        return string.Format("{0}/{1}_Screen.png", Application.persistentDataPath, GetSlotName(selectSlot));
    }

    /// <summary>
    /// PlayerPrefs returns an empty string when no name was stored for the slot.
    /// </summary>
    public static string GetCloudFileName(int selectSlot)
    {
        return PlayerPrefs.GetString("CloudFileName_" + selectSlot);
    }

    public static void SetCloudFileName(int selectSlot, string fileName)
    {
        MyDebug.Log("SetCloudFileName " + selectSlot + " " + fileName);
        PlayerPrefs.SetString("CloudFileName_" + selectSlot, fileName);
        PlayerPrefs.Save();
    }

    public static string GetDataTimeToString()
    {
        // Uses the current culture's format. The replacements turn a value shaped like "M/d/yyyy
        // h:mm:ss" into "M.d.yyyy_h.mm.ss", with no spaces, slashes or colons.
        string time = DateTime.Now.ToString();
        time = time.Replace(' ', '_');
        time = time.Replace('/', '.');
        time = time.Replace(':', '.');

        return time;
    }

    /// <summary>
    /// Covers slots 0 to 2 and deletes only each slot's main data file and screenshot. Old backups,
    /// the temp file and the PlayerPrefs slot and cloud-name keys stay.
    /// </summary>
    public static void Clear()
    {
        for (int i = 0; i < 3; i++)
        {
            string path = string.Empty;

            path = GetPathData(i);
            if (File.Exists(path))
                File.Delete(path);

            path = GetPathPNG(i);
            if (File.Exists(path))
                File.Delete(path);
        }
    }

    #endregion
}
