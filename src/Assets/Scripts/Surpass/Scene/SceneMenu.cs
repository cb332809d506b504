/*
 * Publishes the menu scene instance, initializes the menu panel, and waits for the UI-loaded event
 * before running the Zenject SceneContext; the listener is removed in OnDestroy.
 */
using Survival.Interface.Menu;
using UnityEngine;
using Zenject;

public class SceneMenu : MonoBehaviour {
    public static SceneMenu instance;
    
    public PanelMenu panelMenu;
    public SceneContext Context;

    private void Awake()
    {
        instance = this; 
        panelMenu.Init();
        Events.instance.AddListener<EventUILoaded>(UILoadedListener);
    }

    private void UILoadedListener(EventUILoaded arg)
    { 
        Context.Run();
    }

    private void OnDestroy()
    {
       Events.instance.RemoveListener<EventUILoaded>(UILoadedListener);
    }
}
