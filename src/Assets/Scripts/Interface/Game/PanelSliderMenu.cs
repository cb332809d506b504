using DG.Tweening;
using Survival.Interface.Game.Tutorial;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs a collapsible side menu whose Animator switches between "Open" and "Close" states while the
/// toggle button's sprite is swapped. The other buttons open PanelOption on a given tab, and some
/// of them advance tutorial steps that wait for that action.
/// </summary>
public class PanelSliderMenu : MonoBehaviour
{


    public Image imgBtn;
    public Sprite spriteOpen;
    public Sprite spriteClose;

    /// <summary>
    /// Set in Start; Show and Hide rely on it.
    /// </summary>
    Animator anim;

    /// <summary>
    /// Starts true, so the first BtnClick hides the menu.
    /// </summary>
    bool isShow = true;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void Show()
    {
        isShow = true;
        anim.Play("Open");
        imgBtn.sprite = spriteOpen;
    }

    public void Hide()
    {
        isShow = false;
        anim.Play("Close");
        imgBtn.sprite = spriteClose;
    }

    public void BtnClick()
    {
        if (isShow)
        {
            Hide();
        }
        else
        {
            Show();
        }
    }

    //MAP
    public void OpenMap()
    {
        SceneOption.instance.panelOption.ShowGroup(OptionTabs.Map);
    }
    //SHOP
    public void OpenShop()
    {
        SceneOption.instance.panelOption.ShowGroup(OptionTabs.Shop);
    }

    /// <summary>
    /// The tab opens first; the dino tutorial then advances only if it has not started yet.
    /// </summary>
    public void OpenPet()
    {
        SceneOption.instance.panelOption.ShowGroup(OptionTabs.Pet);
        if (MyPlayer.instance.tutorial.DinoQuestTutorialStep == DinoQuestTutorialStep.NotInitilized)
        {
            SceneTutorial.instance.tutorialController.NextStepDino();
        }
    }

    //CRAFT
    public void OpenCraft()
    {
        SceneOption.instance.panelOption.ShowGroup(OptionTabs.Craft);
    }

    //INVENTORY
    public void OpenInventory()
    {
        if (MyPlayer.instance.tutorial.TutorialStep ==
           TutorialSteps.OpenInventory1)
        {
            SceneTutorial.instance.tutorialController.NextStep();
        }
        //TUTORIAL QUEST
        if (MyPlayer.instance.tutorial.HuntQuestTutorialStep ==
           HuntQuestTutorialStep.OpenInventory)
        {
            SceneTutorial.instance.tutorialController.NextStepHunt();
        }

        SceneOption.instance.panelOption.ShowGroup(OptionTabs.Bag);
    }

    //SETTINGS
    public void OpenSettings()
    {
        SceneOption.instance.panelOption.ShowGroup(OptionTabs.Settings);
    }
}
