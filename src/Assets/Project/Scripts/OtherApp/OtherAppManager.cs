/*
 * Downloads a per-market list of promoted apps once at startup and holds it in one persistent
 * component. Awake removes extra copies of the component and maps the build's target market to a
 * market key. It then starts a coroutine that fetches a JSON text file and turns the array under
 * that key into OtherAppTemplate entries. Each entry's store URL and icon URL are built from
 * prefixes. Panels read OtherApps only after isInit becomes true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OtherAppManager : MonoBehaviour
{
    private static OtherAppManager _instance;
    public bool isInit = false;

    public string BundleID;
    public bool enable = true;
    /// <summary>
    /// Defaults to ios and stays ios if BuildSettings.Market matches none of the three cases below.
    /// </summary>
    MarketName MarketID = MarketName.ios;
    public List<OtherAppTemplate> OtherApps = new List<OtherAppTemplate>();

    public static OtherAppManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<OtherAppManager>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        if (!enable) return;
        // A duplicate destroys itself here and returns before downloading, so it never adds
        // entries.
        if (!DontDestroyOnLoad()) return;

        switch (BuildSettings.Market)
        {
            case TargetMarket.GOOGLE: MarketID = MarketName.google; break;
            case TargetMarket.IOS: MarketID = MarketName.ios; break;
            case TargetMarket.AMAZON: MarketID = MarketName.amazon; break;
        }


        // With BundleID "abc", the URL is MarketSettings.OtherApp + "abc.txt?" + a random number
        // between 0 and int.MaxValue.
        string ConfigURL = MarketSettings.OtherApp + BundleID + ".txt?" + Random.Range(0, int.MaxValue).ToString();
        StartCoroutine(ParseConfig(ConfigURL));


    }

    IEnumerator ParseConfig(string ConfigURL)
    {
        WWW www = new WWW(ConfigURL);

        while (!www.isDone)
        {
            yield return www;
        }

        try
        {
            // On a download error isInit stays false, so any panel waiting on it keeps waiting.
            if (www.error != null && www.error != string.Empty)
            {
                Debug.LogWarning("Other App ParseConfig dont load" + www.error);
            }
            else
            {
                if (www.text != null)
                {
                    SimpleJSON.JSONNode configNode = SimpleJSON.JSON.Parse(www.text);
                    // The key is the enum name, such as "google", so the JSON must hold one array
                    // per market name.
                    int Count = configNode[MarketID.ToString()].Count;
                    for (int i = 0; i < Count; i++)
                    {
                        SimpleJSON.JSONNode node = configNode[MarketID.ToString()][i];

                        string appName = (string)node["AppName"];
                        string appDescription = (string)node["AppDescription"];
                        string appURl = (string)node["AppURl"];
                        string appIcon = (string)node["AppIcon"];
                        string appCost = (string)node["AppCost"];

                        // Numbering starts at 1, so the second entry's name gets the prefix "2. ".
                        string gpName = (i + 1) + ". ";
                        appURl = MarketSettings.GetMarketPrefix(MarketID) + appURl;
                        appIcon = MarketSettings.Icon + appIcon + ".png";

                        OtherAppTemplate appTemplate = new OtherAppTemplate(gpName + appName, appDescription, appURl, appIcon, appCost);
                        OtherApps.Add(appTemplate);
                    }
                }
                // This is also reached when text is null, leaving an empty list that still counts
                // as loaded.
                isInit = true;
            }
        }
        catch
        {
            isInit = false;
        }
    }

    /// <summary>
    /// FindObjectsOfType also finds this instance, so a length above 1 means another manager
    /// exists.
    /// </summary>
    bool DontDestroyOnLoad()
    {
        OtherAppManager[] objs = FindObjectsOfType<OtherAppManager>();
        if (objs.Length > 1)
        {
            Destroy(gameObject);
            return false;
        }
        DontDestroyOnLoad(this);
        return true;
    }


}

/// <summary>
/// Holds one app entry. The slot that first downloads the icon stores it in sprite so later rows
/// can reuse it.
/// </summary>
[System.Serializable]
public class OtherAppTemplate
{
    public string appName;
    public string appDescription;
    public string appURl;
    public string appIcon;
    public string appCost;
    public Sprite sprite;
    public OtherAppTemplate(string appName, string appDescription, string appURl, string appIcon, string appCost)
    {
        this.appName = appName;
        this.appDescription = appDescription;
        this.appURl = appURl;
        this.appIcon = appIcon;
        this.appCost = appCost;
    }
}
