/*
 * Shows one news item in a detail panel: its icon, localized title and localized body, with "<br>"
 * markers turned into line breaks. The action button is enabled only when the item's link is not
 * empty. Each update stops the scroll and puts the content back at anchored position zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelNewsInfo : MonoBehaviour
{
    public Image        ImgIcon;
    public Text         Title;
    public Text         Description;
    public Button       ActionButton;
    public RectTransform RectContent;

    private News _news;
    public ScrollRect ScrollRect;

    public void UpdateInfo(News news)
    {
        _news = news;

        ImgIcon.sprite = _news.GetIcon();

        string desc = NewsLocalization.GetText(_news.Text);

        Title.text = NewsLocalization.GetText(_news.Title);
        Description.text = desc.Replace("<br>", "\n");
        ActionButton.interactable = _news.Link != string.Empty;

        UpdateTextPosition();
    }

    public void OnButtonClick()
    {
        Application.OpenURL(_news.Link);
    }

    private void UpdateTextPosition()
    {
        ScrollRect.velocity = Vector2.zero;
        RectContent.anchoredPosition = new Vector3(0f, 0f, 0f);
    }
}
