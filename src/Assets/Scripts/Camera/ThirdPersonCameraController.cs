/*
 * Drives a third-person camera rig. Each LateUpdate it turns pointer drag deltas into yaw and
 * pitch angles. While the character moves without strafing and no touch is active, it also eases
 * the yaw toward the facing of the followed transform. It then moves the rig to that transform and
 * applies the rotation. The followed transform is curRotationSpace: Awake sets it to the island
 * character, and SetRotationSpace can replace it. The child camera sits at a local offset. A
 * serializable settings class sets the start pose of a separate pivot and camera, then tweens them
 * with DOTween.
 */
using DG.Tweening;
using BelnoFen.Utility;
using UnityEngine;

public class ThirdPersonCameraController : MonoBehaviour
{
    public Transform                                  m_cam;
    public float                                      rotationSensitivity;
    public float                                      yMinLimit;
    public float                                      yMaxLimit;
    public ThirdPersonCameraControllerStartSettings   settings;
    /// <summary>
    /// x is yaw around world up and y is pitch around the rig's right axis, both in degrees, and
    /// both persist between frames.
    /// </summary>
    private Vector2                                   rotationAngle;
    private Vector3                                   lastUp;
    private Transform                                 curRotationSpace;
    private Quaternion                                r = Quaternion.identity;

    [HideInInspector]
    public bool nowRotate
    {
        get { return SceneController.instance.panelOnPointerEvent.toucheInputDeltaMy.isTouch; }
    }

    protected virtual void Awake()
    {
        ResetRotationSpace();
    }

    public void SetCameraOffset(Vector3 offset)
    {
        m_cam.localPosition = offset;
    }

    public void ResetCameraOffset()
    {
        // The default offset puts the camera 15 units up and 25 units behind, in the rig's local
        // space.
        SetCameraOffset(new Vector3(0, 15, -25));
    }

    public void SetRotationSpace(Transform newSpace)
    {
        curRotationSpace = newSpace;
    }

    public void ResetRotationSpace()
    {
        curRotationSpace = SceneIsland.instance.thirdPersonCharacter.transform;
    }

    protected virtual void LateUpdate()
    {
        // Input is read before the transform is applied, so the rig uses this frame's angles.
        // Running in LateUpdate lets the followed transform finish moving for the frame first.
        UpdateInput();
        UpdateTransform();
    }

    private void UpdateInput()
    {
        bool onPointerDown = !MApplication.pause && SceneController.instance != null && SceneController.instance.panelOnPointerEvent.onPointerDown;
        if (onPointerDown)
        {
            Vector2 touchDelta = SceneController.instance.panelOnPointerEvent.toucheInputDeltaMy.GetTouchDelta();
            rotationAngle.x += touchDelta.x * rotationSensitivity;
            // Only pitch is clamped, to yMinLimit..yMaxLimit. Yaw accumulates without bound, which
            // the AngleAxis rotation tolerates.
            rotationAngle.y = ClampAngle(rotationAngle.y - touchDelta.y * rotationSensitivity, yMinLimit, yMaxLimit) % 360;
        }
        if (!SceneIsland.instance.thirdPersonCharacter.isStrafing && 
            SceneIsland.instance.thirdPersonCharacter.isMovig && !nowRotate)
        {
            var his = this.curRotationSpace.transform.forward;
            var mine = this.transform.forward;
            float angle = MyUtils.AngleAroundAxisZ(his, mine);
            // Using Time.deltaTime as the lerp factor closes a fraction of the gap each frame. At
            // 60 fps with a 30° gap, that is about 0.5° this frame.
            rotationAngle.x = Mathf.LerpAngle(rotationAngle.x, rotationAngle.x - angle, Time.deltaTime);
        }
    }

    private void UpdateTransform()
    {
        transform.position = curRotationSpace.position;
        // In a menu the rig still follows the position, but the rotation is frozen at its last
        // value.
        if(MyPlayer.instance.inMenu)
            return;
        transform.rotation = Quaternion.AngleAxis(rotationAngle.x, Vector3.up) * Quaternion.AngleAxis(rotationAngle.y, Vector3.right);
    }

    /// <summary>
    /// Wraps at most once, and only past ±360; for example 370 becomes 10, which is then clamped to
    /// min..max.
    /// </summary>
    private float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }
}

[System.Serializable]
public class ThirdPersonCameraControllerStartSettings
{
    public GameObject cameraPivot;
    public GameObject cameraMain;
    public float time;
    public Vector3 cameraStartRotation;
    public Vector3 cameraEndRotation;
    public Vector3 cameraStartPos;
    public Vector3 cameraEndPos;

    public void SetStartPos()
    {
        // The pivot starts at the player's rotation plus the cameraStartRotation Euler offset.
        cameraPivot.transform.localRotation = Quaternion.Euler(UserControlPerson.instance.rotation.eulerAngles + cameraStartRotation);
        cameraMain.transform.localPosition = cameraStartPos;
        cameraMain.transform.localRotation = Quaternion.Euler(0, 0, 0);
    }

    public void StartRotation(TweenCallback callback)
    {
        cameraMain.transform.DOLocalMove(cameraEndPos, time);
        // Both tweens last `time` seconds, but the callback is attached only to the pivot
        // rotation.
        cameraPivot.transform.DORotate(UserControlPerson.instance.rotation.eulerAngles, time).OnComplete(callback);
    }
}
