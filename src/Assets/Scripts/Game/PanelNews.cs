/*
 * Builds and drives a news window that pauses the game. Initialize reads the news list and the
 * user's seen flags. OnEnable fills a scrolling list of template rows, and selecting a row moves
 * its text between two detail panels with a slide. Initialize must run before the object is first
 * enabled, because ActivateChilds and the indicator depend on _currentNews and _notLookedNews.
 * Show freezes game time and Hide restores it, so every tween here runs on unscaled time through
 * SetUpdate(true). SaveNews writes the current seen flags back to the shared user-news object.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using UniRx;

public class PanelNews : MonoBehaviour
{
    /// <summary>
    /// Row height, copied from the template in Initialize; the content height is this value times
    /// the number of news items.
    /// </summary>
    public float TemplateHight;

    public RectTransform PanelContentRectTransform;
    public RectTransform PanelTemplateRectTransform;

    public PanelNewsInfo NewsInfo;
    public PanelNewsInfo NewsInfoSecond;

    public RectTransform TransformToScale;

    [HideInInspector]
    public GameObject NewsIndicator;

    /// <summary>
    /// Row instances created so far, indexed by news position. They are reused on later builds and
    /// the list only grows.
    /// </summary>
    private List<PanelNewsTemplate> _childObject = new List<PanelNewsTemplate>();

    private bool         _isInit;
    /// <summary>
    /// True while any news item is still unseen; it drives the pulsing indicator.
    /// </summary>
    private BoolReactiveProperty _notLookedNews;
    private List<News>   _currentNews;
    private List<News>   _localNews;
    /// <summary>
    /// Index of the selected row, or -1 before anything has been selected.
    /// </summary>
    private int          _selectSlot = -1;
    /// <summary>
    /// Stays false until the first Update selects the first row. While it is false, selection snaps
    /// into place instead of animating.
    /// </summary>
    public  bool         _isShown = false;

    /// <summary>
    /// The two detail panels take turns: _currentPanel shows the selected news and _toMovePanel
    /// slides out.
    /// </summary>
    private PanelNewsInfo[] _panels;
    private int _currentPanel;
    private int _toMovePanel;
    /// <summary>
    /// Age limit in seconds after which an item can no longer count as new.
    /// </summary>
    private int ShelfLife;

    public bool InfoAnimationComplete = true;

    private string _link;
    private float _alpha;

    public void Initialize()
    {
        _notLookedNews = new BoolReactiveProperty(false);
        // A BoolReactiveProperty emits its current value on subscribe, so the indicator is set at
        // once. Each true value resets the scale to 1 and starts an endless yoyo pulse to 0.8 on
        // unscaled time, so it keeps running while the game is paused.
        _notLookedNews.Subscribe(
            x => {
                NewsIndicator.SetActive(x);
                if (x) {
                    var transform = NewsIndicator.GetComponent<Transform>();
                    transform.localScale = Vector3.one;
                    transform.DOScale(new Vector3(0.8f, 0.8f, -1), 0.35f)
                        .SetLoops(-1, LoopType.Yoyo)
                        .SetUpdate(true)
                        .SetEase(Ease.InOutExpo);
                }
            });

        UpdateNews();
        TemplateHight = PanelTemplateRectTransform.sizeDelta.y;

        _panels = new PanelNewsInfo[2];
        _panels[0] = NewsInfo;
        _panels[1] = NewsInfoSecond;
        // Starting at -1 makes the first SwitchPanel choose panel 1.
        _currentPanel = -1;
        _toMovePanel = -1;
    }
        
    private void OnEnable()
    {
        ActivateChilds();

        // When the window is reopened, the previously selected news is shown again in the active
        // panel.
        if (_selectSlot >= 0) {
            _panels[_currentPanel].UpdateInfo(_childObject[_selectSlot].News);
        }
    }

    private void OnDisable()
    {
        // Clearing the flag makes the next OnEnable rebuild the rows from _currentNews.
        _isInit = false;
    }

    private void Update()
    {
        if (!_isShown) {
            PanelNewsTemplate first = _childObject.FirstOrDefault();
            if (first != null) {
                first.Select();
            }
            _isShown = true;
        }
    }

    public void UpdateNotLoockedIndicator() {
        _notLookedNews.Value = _currentNews.Any(itm => itm.IsNew);
    }

    /// <summary>
    /// Copies the server news list and marks each item as new or seen. Items older than ShelfLife
    /// seconds are never new. A younger item that is missing from the user's record is new, and one
    /// that is present takes the record's flag. Example: with ShelfLife 86400, a two-day-old item
    /// is not new even if the record says it is.
    /// </summary>
    private void UpdateNews()
    {
        var userNews = ParseObjects.instance.CurrentUserNews.GetNews();
        var currentNewsList = ParseObjects.instance.News.GetNews();
        ShelfLife = ParseObjects.instance.News.Shelf_life;
        _currentNews = new List<News>();

        foreach (var news in currentNewsList) {
            _currentNews.Add(news);
            if(MyNetworkTime.Instance.GetTimeUTC() - news.NewsDate > new TimeSpan(0, 0, ShelfLife)) {
                _currentNews.Last().IsNew = false;
                continue;
            }
            var checkItem = userNews.FirstOrDefault(itm => itm.Name == news.Name);
            if (checkItem == null) {
                _currentNews.Last().IsNew = true;
            } else {
                _currentNews.Last().IsNew = userNews.FirstOrDefault(itm => itm.Name == news.Name).IsNew;
            }
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
        _alpha = GetComponent<Image>().color.a;
        // From() animates from quarter scale, and every child image and text from transparent, to
        // their current values over one second.
        TransformToScale.DOScale(Vector3.one / 4f, 1f)
            .From().SetUpdate(true)
            .SetEase(Ease.OutExpo)
            .Play();
        foreach (var img in GetComponentsInChildren<Image>()) {
            img.DOFade(0, 1f)
                .From().SetUpdate(true)
                .SetEase(Ease.OutExpo)
                .Play();
        }
        foreach (var txt in GetComponentsInChildren<Text>()) {
            txt.DOFade(0, 1f)
                .From().SetUpdate(true)
                .SetEase(Ease.OutExpo)
                .Play();
        }
        // Pauses gameplay. The tweens keep running because they use unscaled time.
        Time.timeScale = 0f;
    }

    public void Hide()
    {
        Time.timeScale = 1f;
        TransformToScale.DOScale(Vector3.zero, 0.4f)
            .OnComplete(() => {
                gameObject.SetActive(false);
                TransformToScale.localScale = Vector3.one;
                CanvasSwitcher.SwitchOffCanvas(transform.root.GetComponent<Canvas>());
            })
            .SetUpdate(true)
            .SetEase(Ease.OutSine)
            .Play();
    }

    /// <summary>
    /// Selecting the current row again does nothing. Otherwise the old row animates back, the
    /// panels swap roles, the new news goes into the current panel, and its link is kept for
    /// OnButtonClick.
    /// </summary>
    public void SelectSlot(int id)
    {
        if (id == _selectSlot) return;
        if (_selectSlot >= 0) {
            _childObject[_selectSlot].UnselectAnimation();
        }
        _selectSlot = id;
        SwitchPanel();
        _panels[_currentPanel].UpdateInfo(_childObject[id].News);
        _link = _childObject[id].News.Link;

        ShowNewsAnimation();
        // Select has already cleared this item's IsNew flag, so the indicator here reflects that
        // it has been seen.
        UpdateNotLoockedIndicator();
    }

    public void OnButtonClick()
    {
        Application.OpenURL(_link);
    }

    /// <summary>
    /// Replaces the shared user-news object with a new one that holds all current items and their
    /// IsNew flags.
    /// </summary>
    public void SaveNews()
    {
        var userNews = new CurrentUserNews();
        userNews.CurrentNews = _currentNews.ToArray();
        ParseObjects.instance.CurrentUserNews = userNews;
    }

    /// <summary>
    /// Runs once per enable. It sizes the content to TemplateHight times the count (for example, 5
    /// items at 120 gives 600) and binds each news item to a row in order.
    /// </summary>
    private void ActivateChilds()
    {
        if (_isInit) {
            return;
        }
        _isInit = true;
        int count = _currentNews.Count;
        PanelContentRectTransform.sizeDelta = new Vector2(PanelContentRectTransform.sizeDelta.x, TemplateHight * count);
        for (int i = 0; i < count; i++) {
            var child = GetChild(i);
            child.SetNews(i, _currentNews[i]);
            child.LoadImage();
            child.UpdateName();
        }
    }

    /// <summary>
    /// Instantiates template copies until index i exists. Each copy's local scale is reset to 1
    /// after SetParent, because reparenting with the default world-position-stays setting changes
    /// it.
    /// </summary>
    private PanelNewsTemplate GetChild(int i)
    {
        while (i >= _childObject.Count) {
            GameObject newsItem = Instantiate(PanelTemplateRectTransform.gameObject);
            RectTransform newsItemRect = newsItem.GetComponent<RectTransform>();
            newsItem.SetActive(true);
            newsItem.name = "Item_" + i;
            newsItemRect.SetParent(PanelContentRectTransform);
            newsItem.transform.localScale = Vector3.one;
            PanelNewsTemplate panelTemplate = newsItem.GetComponent<PanelNewsTemplate>();
            _childObject.Add(panelTemplate);
        }
        return _childObject[i];
    }

    public void OnVKBtnClick() {
        Application.OpenURL("https://vk.com/example-game");
    }

    public void OnFBBtnClick() {
        Application.OpenURL("http://fb.com/example-game");
    }

    public void OnYouTubeBtnClick() {
        Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID");
    }

    /// <summary>
    /// Alternates between the two panels; from -1 or 0 it moves to 1.
    /// </summary>
    private void SwitchPanel()
    {
        if (_currentPanel == 1) {
            _currentPanel = 0;
            _toMovePanel = 1;

        } else {
            _currentPanel = 1;
            _toMovePanel = 0;
        }
    }

    /// <summary>
    /// Before the window is marked shown, this only hides the outgoing panel. Otherwise both panels
    /// are activated and their running tweens are killed. The incoming panel starts one panel
    /// height up and slides to 0, while the outgoing one slides from 0 to minus that height.
    /// Example: with a height of 400, they move 400 to 0 and 0 to -400 over one second.
    /// </summary>
    private void ShowNewsAnimation()
    {
        if (!_isShown) {
            _panels[_toMovePanel].gameObject.SetActive(false);
            return;
        }
        // While this is false, PanelNewsTemplate.Select ignores clicks, so swaps cannot overlap.
        InfoAnimationComplete = false;
        _panels[_currentPanel].gameObject.SetActive(true);
        _panels[_toMovePanel].gameObject.SetActive(true);
        var rectHeight = _panels[_currentPanel].GetComponent<RectTransform>().rect.height;

        _panels[_currentPanel].GetComponent<RectTransform>().DOKill();
        _panels[_currentPanel].GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, rectHeight);
        _panels[_currentPanel].GetComponent<RectTransform>().DOAnchorPosY(0f, 1f)
            .SetUpdate(true)
            .SetEase(Ease.InOutExpo)
            .Play();

        _panels[_toMovePanel].GetComponent<RectTransform>().DOKill();
        _panels[_toMovePanel].GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
        var endPosY = _panels[_toMovePanel].GetComponent<RectTransform>().anchoredPosition.y - rectHeight;
        _panels[_toMovePanel].GetComponent<RectTransform>().DOAnchorPosY(endPosY, 1f)
            .SetUpdate(true)
            .SetEase(Ease.InOutExpo)
            .Play()
            .OnComplete(
                ()=> {
                    // The outgoing panel is hidden and moved back onto the current panel's
                    // position, ready for the next swap, and selection is allowed again.
                    _panels[_toMovePanel].gameObject.SetActive(false);
                    _panels[_toMovePanel].transform.position = _panels[_currentPanel].transform.position;
                    InfoAnimationComplete = true;
                });
    }
}
