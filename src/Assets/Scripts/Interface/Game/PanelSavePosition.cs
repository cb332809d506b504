/*
 * Asks the player whether to save when a save-bed-position event fires. On confirm it records an
 * achievement, stores the controlled character's current position as the bed position and saves
 * the game. Show and Hide also set and clear the full-menu flag.
 */
using UnityEngine;

public class PanelSavePosition : MonoBehaviour
{
    public void Show()
    {
        MApplication.fullMenu = true;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        MApplication.fullMenu = false;
        gameObject.SetActive(false);
    }

    public void Init()
    {
        Events.instance.AddListener<EventSaveBedPosition>(ListenerSaveBedPosition);
    }

    public void OnDestroy()
    {
        Events.instance.RemoveListener<EventSaveBedPosition>(ListenerSaveBedPosition);
    }

    void ListenerSaveBedPosition(EventSaveBedPosition arg)
    {
        Show();
    }

    public void SaveClick()
    {
        GPGSLogin.UpdateAchivmentSetSavePoint();
        MyPlayer.instance.bedPosition = UserControlPerson.instance.position;
        SceneIsland.instance.saveManager.SaveGame(null,true);
        Hide();
    }

    public void CloseClick()
    {
        Hide();
    }

}
