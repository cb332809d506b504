/*
 * On the UI-loaded event, hands the news panel the indicator object from SceneController and
 * initializes it, so SceneController.instance must be set by then; SaveNews delegates to the
 * panel.
 */
using UnityEngine;

public class SceneNews : MonoBehaviour
{
    public static SceneNews instance;
    public PanelNews NewsPanel;

    private void GetRef(EventUILoaded arg)
    {
        NewsPanel.NewsIndicator =   SceneController.instance.NewsButtonIndicator;
        NewsPanel.Initialize();
        NewsPanel.UpdateNotLoockedIndicator();
    }

    private void Awake()
    {
        instance = this;
    }

    public void SaveNews()
    {
        NewsPanel.SaveNews();
    }

    private void OnDisable()
    {
        Events.instance.RemoveListener<EventUILoaded>(GetRef);
    }

    private void OnEnable()
    {
        Events.instance.AddListener<EventUILoaded>(GetRef);
    }
}
