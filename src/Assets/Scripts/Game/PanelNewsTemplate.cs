/*
 * One row of the news list. PanelNews binds it to a news item by index, and the row shows the
 * item's icon, localized name and unseen marker. Select marks the item seen and reports the row's
 * index to the owning PanelNews, but does nothing while the detail-panel slide is still running.
 * The select and unselect animations move the background to x -20 or back to 0 and swap its
 * sprite. They tween on unscaled time once the window is shown, and snap into place before that.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelNewsTemplate : MonoBehaviour
{
    public Image                ImgIcon;
    public Text                 NewsName;
    public News                 News;

    public PanelNews            PanelNews;
    public Transform            Indicator;
    public Transform            BackTransform;

    public Sprite               NormalSprite;
    public Sprite               SelectedSprite;

    private int                 _id;

    public void SetNews(int id, News news)
    {
        _id = id;
        News = news;
        Indicator.gameObject.SetActive(News.IsNew);
    }

    public void LoadImage()
    {
        ImgIcon.sprite = News.GetIcon();
    }

    public void UpdateName()
    {
        NewsName.text = NewsLocalization.GetText(News.Name);
    }

    public void Select()
    {
        // IsNew is cleared before SelectSlot so that the indicator refresh inside SelectSlot
        // already counts this item as seen.
        if (!PanelNews.InfoAnimationComplete) return;
        News.IsNew = false;
        Indicator.gameObject.SetActive(News.IsNew);
        PanelNews.SelectSlot(_id);
        SelectAnimation();
    }

    public void SelectAnimation()
    {
        if (PanelNews._isShown) {
            BackTransform.GetComponent<RectTransform>().DOAnchorPosX(-20f, 1f)
                .SetUpdate(true)
                .SetEase(Ease.OutExpo)
                .Play();

        } else {
            BackTransform.GetComponent<RectTransform>().anchoredPosition = new Vector3(-20f, 0f, 0f);
        }
        BackTransform.GetComponent<Image>().sprite = SelectedSprite;

    }

    public void UnselectAnimation()
    {
        if (PanelNews._isShown) {
            BackTransform.GetComponent<RectTransform>().DOAnchorPosX(0f, 1f)
                .SetUpdate(true)
                .SetEase(Ease.OutExpo)
                .Play();
        } else {
            BackTransform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 0f, 0f);
        }
        BackTransform.GetComponent<Image>().sprite = NormalSprite;
    }
}
