/*
 * Tracks a smoothed frame rate and, once a second, optionally moves the camera draw distance
 * toward a 15 FPS target, then refreshes fog for the current weather. A distance change is clamped
 * to the limits on MyGameManager and stored back there. It also drives the main camera's far clip
 * plane, the shadow distance and the world loader.
 */
using UnityEngine;
using BelnoFen.Game.Utility.WorldCell;

public class AverageFPS : MonoBehaviour
{
    private const float CHECK_FPS_DELAY = 1f;
    private const float TARGET_FPS = 15f;
    private const int STEP_CAMERA = 5;
    public WorldToCellLoad WorldLoader;
    public TOD_Weather weater;
    public CameraClipLayer cameraClipLayer;

    float deltaTime;
    private float averageValue = 15;

    public float RangeFog;
    int cameraDistance;

    Camera mainCamera;
    Camera skyCamera;

    void Start()
    {
        cameraDistance = MyGameManager.cameraDistance;
        InvokeRepeating("ChechFPSRepeating", CHECK_FPS_DELAY, CHECK_FPS_DELAY);
    }

    void Update()
    {
        if (Time.deltaTime > 0)
        {
            // Frame time is an exponential average with factor 0.1, and averageValue is then
            // halved toward its reciprocal: with deltaTime 0.05 (20 FPS), an average of 15 becomes
            // 17.5.
            deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
            averageValue = (averageValue + 1 / deltaTime) / 2;
        }
    }

    private void ChechFPSRepeating()
    {
        if (MyGameManager.autoDistance)
        {
            UpdateCameraDistance();
        }
       
        UpdateFog();
    }

    public void UpdateCameraDistance()
    {
        // The difference is truncated, so averages between 14 and 16 exclusive give 0. An average
        // of 27.8 gives 12 and raises the distance by 60, while 12.5 gives -2 and lowers it by 10.
        var diff = (int)(averageValue - TARGET_FPS);
        cameraDistance = MyGameManager.cameraDistance;

        if ((diff > 0 && cameraDistance >= MyGameManager.MaxCameraDistance)
            || (diff < 0 && cameraDistance <= MyGameManager.MinCameraDistance))
        {
            return;
        }
        cameraDistance += diff * STEP_CAMERA;
        SetCameraDistance(cameraDistance);
    }

    public void SetCameraDistance(int camDistance)
    {
        cameraDistance = Mathf.Clamp(camDistance, MyGameManager.MinCameraDistance, MyGameManager.MaxCameraDistance);

        MyGameManager.cameraDistance = cameraDistance;

        SetMainCameraFarClipPlane(cameraDistance);

        // Shadows reach a quarter of the view distance, capped at 1.5 times the minimum: distance
        // 400 with minimum 100 gives 100.
        var shadowDistance = Mathf.Min(cameraDistance / 4f, MyGameManager.MinCameraDistance * 1.5f);
        QualitySettings.shadowDistance = shadowDistance;

        if (WorldLoader)
        {
            WorldLoader.UpdateCameraDistance();
        }
    }

    public void UpdateFog()
    {
        if (!MyGameManager.fog)
        {
            if (RenderSettings.fog)
            {
                RenderSettings.fog = false;
            }
            return;
        }
        float start = 0;
        float end = 0;
        // Clear weather scales fog with the camera distance and RangeFog; Dust and Fog use fixed
        // ranges, and any other weather targets 0 for both.
        if (weater.Weather == TOD_WeatherType.Clear)
        {
            start = cameraDistance * RangeFog * 0.6f;
            end = cameraDistance * RangeFog * 1.2f;
        }
        else if (weater.Weather == TOD_WeatherType.Dust)
        {
            start = 150;
            end = 400;
        }
        else if (weater.Weather == TOD_WeatherType.Fog)
        {
            start = 50;
            end = 300;
        }

        // Mathf.Lerp clamps FadeTime to 0..1, so 1 jumps straight to the targets and smaller
        // values move part of the way on each once-a-second call.
        RenderSettings.fogStartDistance = Mathf.Lerp(RenderSettings.fogStartDistance, start, weater.FadeTime);
        RenderSettings.fogEndDistance = Mathf.Lerp(RenderSettings.fogEndDistance, end, weater.FadeTime);
    }

    public void SetMainCameraFarClipPlane(float cameraDistance)
    {
        if (mainCamera == null || !mainCamera.gameObject.activeSelf)
        {
            mainCamera = Camera.main;
        }
        if (mainCamera)
        {
            // The far clip plane is four times the distance, capped at MaxCameraSKY.
            mainCamera.farClipPlane = Mathf.Min(cameraDistance * 4, MyGameManager.MaxCameraSKY);
        }
    }
}
