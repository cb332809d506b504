/*
 * Fills one row with an app's name, description, cost and icon, and opens the app's store URL when
 * clicked. Init reuses the entry's cached sprite if it has one. Otherwise it downloads the icon in
 * a coroutine that passes the new sprite to SetImage. SetImage stores the sprite back on the
 * shared entry, so rows built later skip the download.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PanelOtherAppsSlotTemplate : MonoBehaviour
{
    public Image ImageIcon;
    public GameObject ImageIconLoad;
    public Text TextName;
    public Text TextDescription;
    public Text TextCost;


    OtherAppTemplate appTemplate;
    public void Init(OtherAppTemplate template)
    {
        if (template == null)
            return;

        appTemplate = template;

        TextName.text = appTemplate.appName;
        TextDescription.text = appTemplate.appDescription;
        TextCost.text = appTemplate.appCost;
        // The icon stays invisible until SetImage sets its color to white.
        ImageIcon.color = Color.clear;
        if (appTemplate.sprite != null)
        {
            SetImage(template.sprite);
        }
        else
        {
            StartCoroutine(LoadImage(SetImage));
        }
    }
    public void BtnClick()
    {
        if (appTemplate != null)
        {
            Application.OpenURL(appTemplate.appURl);
        }
    }

    IEnumerator LoadImage(System.Action<Sprite> callback)
    {
        ImageIconLoad.SetActive(true);
        WWW imageURLWWW = new WWW(appTemplate.appIcon);
        while (!imageURLWWW.isDone)
        {
            yield return imageURLWWW;
        }

        // On an error or a null texture, the loading indicator stays on and the icon stays clear.
        if (imageURLWWW.error != null && imageURLWWW.error != string.Empty)
        {
            Debug.LogError("BannerManager Load Image Error" + imageURLWWW.error);
        }
        else
        {
            if (imageURLWWW.texture != null)
            {
                // The rect covers the whole texture, and Vector2.zero puts the pivot at the
                // bottom-left corner.
                Sprite sprite = Sprite.Create(imageURLWWW.texture, new Rect(0, 0, imageURLWWW.texture.width, imageURLWWW.texture.height), Vector2.zero);
                callback(sprite);
            }
        }
    }
    void SetImage(Sprite sprite)
    {
        // Writing the sprite to the shared entry caches it for the next rebuild of the list.
        appTemplate.sprite = sprite;
        ImageIcon.sprite = sprite;
        ImageIcon.color = Color.white;
        ImageIconLoad.SetActive(false);
    }
}
