using System;
using UnityEngine;

// Turns a scene's canvas on before one of its panels is shown, and off when the panel is closed.
public static class CanvasSwitcher
{
    public static void SwitchOnCanvas(Canvas canvas, Action onSwitched)
    {
        if (canvas != null)
        {
            canvas.enabled = true;
        }
        if (onSwitched != null)
        {
            onSwitched();
        }
    }

    public static void SwitchOffCanvas(Canvas canvas)
    {
        if (canvas != null)
        {
            canvas.enabled = false;
        }
    }
}
