/*
 * Shows a notice panel whenever an EventVideoNotLoad event fires, once Init has registered the
 * listener; Hide closes it.
 */
using UnityEngine;

public class PanelRewardNotLoad : MonoBehaviour
{

    public void Init()
    {
        Events.instance.AddListener<EventVideoNotLoad>(VideoNotLoadListener);
    }

    private void OnDestroy()
    {
        Events.instance.RemoveListener<EventVideoNotLoad>(VideoNotLoadListener);
    }

    void VideoNotLoadListener(EventVideoNotLoad arg)
    {
        Show();
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

}
