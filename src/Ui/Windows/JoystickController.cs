using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

// On-screen stick of the controls panel: a drag from where the finger went down sets the "Horizontal" and "Vertical"
// virtual axes that ThirdPersonUserControl walks the player by. It also keeps the build mode: while isBuild is on,
// PanelInteraction hands the screen taps to buildScript.
public class JoystickController : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
	private const string HORIZONTAL_AXIS_NAME = "Horizontal";
	private const string VERTICAL_AXIS_NAME = "Vertical";

	public float radius = 100f;
	public RectTransform stick;

	public bool isBuild;
	public BuildScript buildScript;

	private Vector2 startPosition;
	private CrossPlatformInputManager.VirtualAxis horizontalVirtualAxis;
	private CrossPlatformInputManager.VirtualAxis verticalVirtualAxis;

	void OnEnable()
	{
		horizontalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(HORIZONTAL_AXIS_NAME);
		verticalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(VERTICAL_AXIS_NAME);
		CrossPlatformInputManager.RegisterVirtualAxis(horizontalVirtualAxis);
		CrossPlatformInputManager.RegisterVirtualAxis(verticalVirtualAxis);
	}

	void OnDisable()
	{
		SetStick(Vector2.zero);
		horizontalVirtualAxis.Remove();
		verticalVirtualAxis.Remove();
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		startPosition = eventData.position;
		SetStick(Vector2.zero);
	}

	public void OnDrag(PointerEventData eventData)
	{
		Vector2 delta = eventData.position - startPosition;
		if (delta.magnitude > radius)
		{
			delta = delta.normalized * radius;
		}
		SetStick(delta);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		SetStick(Vector2.zero);
	}

	private void SetStick(Vector2 delta)
	{
		horizontalVirtualAxis.Update(delta.x / radius);
		verticalVirtualAxis.Update(delta.y / radius);
		if (stick != null)
		{
			stick.anchoredPosition = delta;
		}
	}

	// leaves the build mode (the player went into the water)
	public void SetBuildOff()
	{
		if (!isBuild)
			return;
		isBuild = false;
		SceneController.instance.panelBuilding.Hide();
	}
}
