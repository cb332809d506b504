/*
 * Turns one finger's drag into a per-frame look delta, scaled by canvas width and screen aspect.
 * TouchStart binds the first touch that began this frame, GetTouchDelta is polled each frame, and
 * TouchEnd releases the touch. Init must run first; otherwise the sensitivity stays 0 and every
 * delta is zero.
 */
using UnityEngine;

[System.Serializable]
public class ToucheInputDelta
{
    private static Vector2 Zero = Vector2.zero;
    public bool isTouch;
    public RectTransform mainCanvas;
    private float mouseSensity;
    private float heightToWidth = 1f;
    private Vector2 lastPosition;
    private int touchId = -1; // -1 = none

    public void Init(float relativeMouseSencity = 200)
    {
        this.heightToWidth = (Screen.height * 1.0f) / (Screen.width * 1.0f);
        // Example: the default 200 on a 1080-wide canvas gives about 0.185 per pixel; on a
        // 1920x1080 screen heightToWidth is 0.5625, so a 54-pixel drag gives 10 horizontally and
        // about 5.6 vertically.
        this.mouseSensity = relativeMouseSencity / this.mainCanvas.sizeDelta.x;
    }

    public void TouchStart()
    {
        if (isTouch) return;
        isTouch = true;
        // If no touch began this frame, touchId stays -1 and deltas stay zero until TouchEnd and a
        // new TouchStart.
        touchId = -1;

        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                touchId = touch.fingerId;
                lastPosition = touch.position;
                break;
            }
        }
    }

    public void TouchEnd()
    {
        isTouch = false;
        touchId = -1;
    }

    public Vector2 GetTouchDelta()
    {
        if (!isTouch) return Zero;
        Vector2 delta = Zero;

        foreach (Touch touch in Input.touches)
        {
            if (touch.fingerId == touchId)
            {
                if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                {
                    delta = GetDelta(touch.position);
                    break;
                }
            }
        }
        return delta;
    }

    private Vector2 GetDelta(Vector2 newPos)
    {
        Vector2 delta = newPos - this.lastPosition;
        delta *= this.mouseSensity;
        lastPosition = newPos;
        delta.y *= heightToWidth;
        return delta;
    }
}
