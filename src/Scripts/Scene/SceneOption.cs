/*
 * Publishes the option, settings, inventory, craft, shop and pet panels through a static instance,
 * and initializes the option panel, gold shop and settings in Awake. On the UI-loaded event, it
 * gives the SalesChecker the sales button from SceneController, then activates and initializes it.
 */
using Survival.Interface.Game;
using Survival.Interface.Game.Craft;
using Survival.Interface.Game.Inventory;
using Survival.Interface.Game.Sales;
using Survival.Interface.Game.Pet;
using Survival.Interface.Game.Settings;
using Survival.Interface.Game.Shop;
using UnityEngine;

public class SceneOption : MonoBehaviour {

    public static SceneOption instance;
    public PanelOption panelOption;
    public PanelSettings panelSettings;
    public PanelInventory panelInventory;
    public PanelCraft panelCraft;
    public PanelShop panelShop;
    public SalesChecker Checker;
    public PanelPet panelPet;

    private void GetRef(EventUILoaded arg)
    {
        Checker.SalesButton = SceneController.instance.SalesButton;
        // The button's first child is expected to carry the Image the checker uses.
        Checker.SalesButtonImage =
            Checker.SalesButton.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>();
        Checker.gameObject.SetActive(true);
        Checker.Init();
    }

    private void Awake()
    {
        instance = this;
        panelOption.Init();
        panelShop.shopGold.Init();
        panelSettings.Init();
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
