/*
 * Blinks a target object on and off while this component is enabled, showing it for TIME_ENABLE
 * seconds and hiding it for TIME_DISABLE seconds in real time.
 */
using UnityEngine;
using System.Collections;

public class SatActiveObjectFromTime : MonoBehaviour
{
    public GameObject target;
    public float TIME_ENABLE = 1f;
    public float TIME_DISABLE = 5f;
    private bool isActive;
    private float time = 0;

    public void OnEnable()
    {
        // Resets to the hidden state so the loop's first pass turns the target on; with the
        // defaults it then shows for 1 s and hides for 5 s, repeating every 6 s.
        SetDisable();
        StartCoroutine(SwichActive());
    }

    public void OnDisable()
    {
        StopAllCoroutines();
    }

    public void SetEnable()
    {
        isActive = true;
        time = TIME_ENABLE;
        target.gameObject.SetActive(true);
    }

    public void SetDisable()
    {
        isActive = false;
        time = TIME_DISABLE;
        target.gameObject.SetActive(false);
    }

    private IEnumerator SwichActive()
    {
        while(true)
        {
            if (!isActive) SetEnable();
            else SetDisable();
            // A realtime wait keeps the cycle running while Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(time);
        }
    }
}
