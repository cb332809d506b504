using UnityEngine;

[System.Serializable]
public class ToucheInputDelta
{
    private static Vector2 Zero = Vector2.zero;
    public bool isTouch;
    public RectTransform mainCanvas;
    private float mouseSensity;
    private float divs = 1f;
    private Vector2 lastPosition;
    private int touchId = -1; // -1 = none

    public void Init(float relativeMouseSencity = 200)
    {
        this.divs = (Screen.height * 1.0f) / (Screen.width * 1.0f);
        this.mouseSensity = relativeMouseSencity / this.mainCanvas.sizeDelta.x;
    }

    public void TouchStart()
    {
        if (isTouch) return;
        isTouch = true;
        touchId = -1;

        foreach (Touch item in Input.touches)
        {
            if (item.phase == TouchPhase.Began)
            {
                touchId = item.fingerId;
                lastPosition = item.position;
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
        Vector2 position = Zero;

        foreach (Touch item in Input.touches)
        {
            if (item.fingerId == touchId)
            {
                if (item.phase == TouchPhase.Moved || item.phase == TouchPhase.Stationary)
                {
                    position = GetDelta(item.position);
                    break;
                }
            }
        }
        return position;
    }

    private Vector2 GetDelta(Vector2 newPos)
    {
        Vector2 delta = newPos - this.lastPosition;
        delta *= this.mouseSensity;
        lastPosition = newPos;
        delta.y *= divs;
        return delta;
    }
}
