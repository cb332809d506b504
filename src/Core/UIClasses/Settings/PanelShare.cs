/*
 * Share popup: Init subscribes to EventShowShare, and each event opens the panel through Show.
 * Show pauses the app, loads the promo texture and fills the text with the days count. Buttonshare
 * posts the localized text, the days count, GameName and GameUrl with that texture through
 * NativeShare, then closes. CloseWindow unpauses, drops the texture and unloads unused assets.
 * StartShareScreenShot captures a screenshot through the save manager's coroutine and shares that
 * image instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelShare : MonoBehaviour
{
    public Text Main;

    /// <summary>
    /// Captured in Show and reused in Buttonshare, so the posted text uses the same days count the
    /// panel displayed.
    /// </summary>
    private ushort DaysCount;

    public string GameName;
    public string GameUrl;

    private Texture2D shareTexture;

    public void Init()
    {
        Events.instance.AddListener<EventShowShare>(ShowShareListener);
    }

    private void OnDestroy()
    {
        Events.instance.RemoveListener<EventShowShare>(ShowShareListener);
    }

    private void ShowShareListener(EventShowShare arg)
    {
        Show();
    }

    public void Show()
    {
        MApplication.pause = true;
        shareTexture = Resources.Load<Texture2D>("Image/PromoArt");
        DaysCount = (ushort)MyPlayer.instance.statistic.daysCount;

        Main.text = string.Format(Localization.GetText("#ShareMainText"), DaysCount);
        gameObject.SetActive(true);
    }

    public void Buttonshare()
    {
        WorldEvents.EventStartLoading();
        MyAppodeal.SetShow(true);

        string header = Localization.GetText("#Share");
        string text =  string.Format(Localization.GetText("#SharePostText"), DaysCount, GameName);
        text += "\n" + GameUrl;
        NativeShare.Share(header, text, shareTexture, OnShareIntentListener);

        CloseWindow();
    }


    public void CloseWindow()
    {
        MApplication.pause = false;
        gameObject.SetActive(false);
        shareTexture = null;
        Resources.UnloadUnusedAssets();
    }

    public void StartShareScreenShot()
    {
        MenuSound.TakeScreenshot();
        // The coroutine runs on the save manager's MonoBehaviour and passes the captured texture
        // to ShareScreenShot.
        SceneIsland.instance.saveManager.StartCoroutine(SceneIsland.instance.saveManager.TakeScreanShot(ShareScreenShot, 1));
    }

    public void ShareScreenShot(Texture2D tex)
    {
        string header = Localization.GetText("#Share");
        string text = Localization.GetText("#DinoShareScreenShot");
        text += "\n" + GameUrl;
        NativeShare.Share(header, text, tex, OnShareIntentListener);
    }

    private void OnShareIntentListener(bool result, string appName)
    {
        Debug.Log(result + " " + appName);
    }
}
