/*
 * Receives pointer down/up on the panel. It records the pressed state, forwards presses to
 * whichever interaction panels are showing, and starts and ends touch-delta tracking. Sensitivity
 * is set at Start and reset whenever a sensitivity event arrives.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PanelOnPointerEvent : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

    public bool onPointerDown = false;
    public ToucheInputDelta toucheInputDeltaMy;


    public void OnPointerDown(PointerEventData eventData)
    {
        onPointerDown = true;
        // If both panels report isShow, both receive the same press.
        if (SceneController.instance.panelInteraction.isShow)
            SceneController.instance.panelInteraction.OnPointerDown(eventData);

        if (SceneController.instance.panelInteractionRide.isShow)
            SceneController.instance.panelInteractionRide.OnPointerDown(eventData);
			
        toucheInputDeltaMy.TouchStart();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        onPointerDown = false;
        toucheInputDeltaMy.TouchEnd();
    }

    public void Start()
    {
        toucheInputDeltaMy.Init(MyGameManager.cameraSesitivity);
        Events.instance.AddListener<EventCameraSesitivity>(CameraSesitivityListener);
    }

    /// <summary>
    /// Unsubscribes the listener added in Start.
    /// </summary>
    protected virtual void OnDestroy()
    {
        Events.instance.RemoveListener<EventCameraSesitivity>(CameraSesitivityListener);
    }

    void CameraSesitivityListener(EventCameraSesitivity arg)
    {
        toucheInputDeltaMy.Init(arg.sesitivity);
    }
}
