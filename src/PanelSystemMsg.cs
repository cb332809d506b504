/*
 * Shows system messages, but only outside the core tutorial. Each message stays up for three
 * seconds of real time, so it is not affected by game pause or time scale. Start registers the
 * listener and then hides the panel, so the object must be active at scene start to receive
 * messages. A new message replaces the text and restarts the timer.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelSystemMsg : MonoBehaviour
{
    public Text textMsg;

    const float TIME_SHOW = 3;

    // Use this for initialization
    void Start()
    {
        Events.instance.AddListener<EventSystemMsg>(SystemMsgListener);
        Hide();
    }

    private void OnDestroy()
    {
        Events.instance.RemoveListener<EventSystemMsg>(SystemMsgListener);
    }

    void SystemMsgListener(EventSystemMsg arg)
    {
        if (MyPlayer.instance.tutorial.tutorialQuest)
        {
            Show(arg.msg);
        }
    }

    public void Show(string msg){
        textMsg.text = msg;
        gameObject.SetActive(true);
        // Stopping the previous coroutine keeps an older timer from hiding the new message early.
        CancelInvoke();
        StopAllCoroutines();
        StartCoroutine(WaitAndHide());
    }

    public IEnumerator WaitAndHide()
    {
        yield return new WaitForSecondsRealtime(TIME_SHOW);
        Hide();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
