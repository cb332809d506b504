using UnityEngine;

// Under water the main camera sees only near objects; out of the water it gets its view distance back.
public class CameraClipLayer : MonoBehaviour
{
    private const float UNDERWATER_FAR_CLIP = 150f;

    private Camera clipCamera;
    private float defaultFarClip;
    private bool isUnderwater;

    public void UnderwaterClipLayer()
    {
        if (isUnderwater)
            return;
        clipCamera = Camera.main;
        if (clipCamera == null)
            return;
        isUnderwater = true;
        defaultFarClip = clipCamera.farClipPlane;
        clipCamera.farClipPlane = Mathf.Min(defaultFarClip, UNDERWATER_FAR_CLIP);
    }

    public void DefaultClipLayer()
    {
        if (!isUnderwater)
            return;
        isUnderwater = false;
        if (clipCamera != null)
        {
            clipCamera.farClipPlane = defaultFarClip;
        }
    }
}
