/*
 * Shows a five-star rating prompt when a rate-us event arrives and the game has not yet stored a
 * rating. Picking a star lights that star and every star before it, shows a localized description
 * and enables the rate button. Rating stores the one-based score, reports it to analytics, and
 * then opens the store review page or shows a thanks panel, depending on platform and score.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelRateUs : MonoBehaviour
{
    /// <summary>
    /// Localization keys indexed by zero-based star, so the array needs at least five entries, as
    /// does stars.
    /// </summary>
    public string[] starsDescription;
    public GameObject[] stars;
    public GameObject ThanksPanel;

    public Button RateButton;

    /// <summary>
    /// Zero-based index of the chosen star; the stored rating is count + 1.
    /// </summary>
    private int count;

    public Text StarsDescription;

    /// <summary>
    /// Kept in PlayerPrefs and saved to disk on every assignment.
    /// </summary>
    public static bool RateUsDinoSaddle
    {
        get { return (PlayerPrefsX.GetBool("RateUsDinoSaddle", false)); }
        set
        {
            PlayerPrefsX.SetBool("RateUsDinoSaddle", value);
            PlayerPrefs.Save();
        }
    }

    public void Init()
    {
        Events.instance.AddListener<EventShowRateUs>(ShowRateUsListener);
    }

    private void OnDestroy()
    {
        Events.instance.RemoveListener<EventShowRateUs>(ShowRateUsListener);
    }

    void ShowRateUsListener(EventShowRateUs arg)
    {
        // -1 means no rating stored yet. RateButtonClick sets a value from 1 to 5, so once the
        // player rates, later events are ignored.
        if (MyGameManager.rateUs != -1)
        {
            return;
        }
        // Unity's bool conversion is false for a destroyed component, so a stale listener does not
        // touch a destroyed panel.
        if (this)
        {
            ShowPanel();
        }

    }

    public void ShowPanel()
    {
        gameObject.SetActive(true);
        count = 0;
        for (int i = 0; i < 5; i++)
        {
            stars[i].SetActive(false);
        }
        StarsDescription.text = string.Empty;
        // Stays disabled until a star is picked, so a rating is never sent from the reset count of
        // 0.
        RateButton.interactable = false;
    }

    public void HidePanel()
    {
        gameObject.SetActive(false);
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Example: star 2 activates stars 0 to 2 (three stars), and rating then stores 3.
    /// </summary>
    public void StarButtonClick(int star)
    {
        count = star;
        for (int i = 0; i < 5; i++)
        {
            stars[i].SetActive(i <= count);
        }
        StarsDescription.text = Localization.GetText(starsDescription[count]);
        RateButton.interactable = true;
    }

    public void RateButtonClick()
    {
        MyGameManager.rateUs = count + 1;
        Analytics.RateUs(count + 1);
        if (BuildSettings.Market == TargetMarket.IOS)
        {
            GoToMarket();
        }
        else
        {
            // On non-iOS markets, ratings of 1 to 3 (count 0 to 2) get the thanks panel and 4 or 5
            // go to the store review.
            if (count < 3)
            {
                ThanksPanel.SetActive(true);
            }
            else
            {
                GoToMarket();
            }
        }
    }

    public void ThanksButtonClick()
    {
        ThanksPanel.SetActive(false);
        HidePanel();
    }

    void GoToMarket()
    {
        HidePanel();
        MyOpenURL.OpenUrlReview();
    }
}
