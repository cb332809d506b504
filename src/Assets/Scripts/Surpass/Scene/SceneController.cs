/*
 * Scene-wide holder for the in-game HUD that exposes panels, buttons and tutorial targets through
 * a static instance and initializes four panels in Awake. Once the UI-loaded event arrives, it
 * wires the offer and sales buttons to scenes found through their own static instances. The
 * listener is attached only while the component is enabled.
 */
using Survival.Interface.Game.AfterResurrect;
using Survival.Interface.Game.Building;
using Survival.Interface.Game.Die;
using Survival.Interface.Game.Inventory;
using Survival.Interface.Game.Offer;
using Survival.Interface.Game.PlayerChest;
using UnityEngine;
using UnityEngine.UI;

public class SceneController : MonoBehaviour
{
    public static SceneController instance;

    public PanelOnPointerEvent panelOnPointerEvent;
    public PanelController panelController;
    public PanelInventoryFast panelInventoryFast;
    public PanelInteraction panelInteraction;
    public PanelInteractionTame panelInteractionTame;
    public PanelInteractionRide panelInteractionRide;
    public BuildScript buildScript;
    public PanelBuilding panelBuilding;
    public PanelAfterResurrect panelAfterResurrect;
    public PanelDie panelDie;
    public PanelPlayerChest panelPlayerChest;
    public PanelLoot panelLoot;
    public PanelSavePosition panelSavePosition;
    public TargetUI targetUI;
    public Button OfferButton;
    public GameObject OfferButtonIndicatorObject;
    public Button SalesButton;
    public GameObject NewsButtonIndicator;
    public PanelUnderwater UnderwaterPanel;
    public Transform CraftButtonTransform;
    public Transform DinoButtonTransform;
    public TutorialObjectStruct tutorialObject;

    private void GetRef(EventUILoaded arg)
    {
        // The offer panel's canvas is found from the root of its transform; CanvasSwitcher
        // receives it plus a callback that then shows the panel with an empty argument.
        OfferButton.onClick.AddListener(() =>
        {
            CanvasSwitcher.SwitchOnCanvas(
                SceneOffer.Instance.PanelOffer.transform.root.GetComponent<Canvas>(),
                () => SceneOffer.Instance.PanelOffer.Show(string.Empty));
        });
        SalesButton.onClick.AddListener(() => {
           // The sales button delegates to the SalesChecker held by SceneOption, so
           // SceneOption.instance must exist by the time the button is pressed.
           SceneOption.instance.Checker.SalesGroopChoose();
        });
    
    }

    private void Awake()
    {
        instance = this;
        panelDie.Init();
        panelPlayerChest.Init();
        panelLoot.Init();
        panelSavePosition.Init();
    }
    void OnDisable()
    {
        Events.instance.RemoveListener<EventUILoaded>(GetRef);
    }
    private void OnEnable()
    {
        Events.instance.AddListener<EventUILoaded>(GetRef);
    }
}
