using UnityEngine;

// The application: started once at launch (Logo, or the first MyPlayer.instance), holds the pause state of the game.
public class MApplication
{
    private static MApplication _instance;

    public static MApplication instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MApplication();
            }
            return _instance;
        }
    }

    // the game stands still behind a window
    public static bool pause;
    // a window covers the whole screen
    public static bool fullMenu;

    private bool isInit;

    public void Init()
    {
        DoOnMainThread.Init();
        if (isInit)
        {
            return;
        }
        isInit = true;

        QualitySettings.SetQualityLevel(MyGameManager.qualityLevel);
        Localization.instance.SetLanguage(MyGameManager.language);
        MyIAP.instance.Init();
    }
}
