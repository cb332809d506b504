/*
 * Manages the tamed-pet buttons for saddling, unsaddling, switching pet behaviour type and
 * healing. While enabled it polls every 0.5 s to set each button's interactable state, and it
 * listens for a new pet and for pet death. Saddling and unsaddling also swap which groups of UI
 * objects are active.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelInteractionTame : MonoBehaviour
{

    private const float WAIT_TIME = 0.5f;
    private const float TAME_DIST = 15 * 100;
    private const float DESPAEN_AFTER = 60f;

    public PanelInteraction panelInteraction;
    public PanelInteractionRide panelInteractionRide;
    public Button btnSaddle;
    public Button btnSwichPetType;
    public Button btnNursePet;
    public Sprite[] spritePetType;

    public GameObject[] objPlayer;
    public GameObject[] objPlayerSwim;

    public GameObject[] objRide;

    void OnEnable()
    {
        InvokeRepeating("CheckSaddleDistance", WAIT_TIME, WAIT_TIME);
        Events.instance.AddListener<EventTameNewPet>(TameNewPetListener);
        Events.instance.AddListener<EventTamePetDie>(TamePetDieListener);

    }

    void OnDisable()
    {
        CancelInvoke("CheckSaddleDistance");
        Events.instance.RemoveListener<EventTameNewPet>(TameNewPetListener);
        Events.instance.RemoveListener<EventTamePetDie>(TamePetDieListener);
    }

    void TameNewPetListener(EventTameNewPet arg)
    {
        panelInteraction.CheckAll();
        UpdateImgSwichPetType();
    }

    void TamePetDieListener(EventTamePetDie arg)
    {
        PetDie();
    }

    /// <summary>
    /// Unsaddles first, which returns early when the player is not riding, then lets the tame
    /// manager handle the death.
    /// </summary>
    public void PetDie()
    {
        BtnUnSaddleClick();
        SceneIsland.instance.tameManager.PetDie();
    }

    void CheckSaddleDistance()
    {
        UpdateBtnNursePet();
        UpdateBtnSwichPetType();
        UpdateBtnSaddle();
    }

    public void BtnSwithPetTypeClick()
    {
        int petType = (int)MyPlayer.instance.pet.type;
        // Cycles the first three enum values: 0→1→2→0, so type 2 wraps back to 0.
        petType = (petType + 1)%3;
        MyPlayer.instance.pet.type = (PlayerPetType)petType;

        UpdateImgSwichPetType();
        PlayerSound.SwitchPlayerPetType(MyPlayer.instance.pet.type);
    }

    public void BtnSaddleClick()
    {
       
        UserControlPerson.instance.SetRide(SceneIsland.instance.tameManager.Pet);
        // The rate prompt is shown only on the first saddle. The flag is set before showing it so
        // it is not shown again.
        if (!PanelRateUs.RateUsDinoSaddle)
        {
            PanelRateUs.RateUsDinoSaddle = true;
            WorldEvents.ShowRateUs();
        }

        if (MyPlayer.instance.tutorial.DinoQuestTutorialStep == Survival.Interface.Game.Tutorial.DinoQuestTutorialStep.MountUp)
        {
            SceneTutorial.instance.tutorialController.NextStepDino();
        }

        // Riding turns on the ride controls and hides both on-foot groups. Unsaddling restores
        // only objPlayer.
        SetActiveArray(objRide, true);
        SetActiveArray(objPlayerSwim, false);
        SetActiveArray(objPlayer, false);

    }

    public void BtnUnSaddleClick()
    {

        if (!MyPlayer.instance.pet.isRiding) return;

        UserControlPerson.instance.SetUnRide(SceneIsland.instance.tameManager.Pet);

        SetActiveArray(objPlayer, true);
        SetActiveArray(objRide, false);
    }

    public void AddPetHPButton()
    {
        PlayerItemsTemplate pit = MyPlayer.instance.items.GetItemWithStat(StatEnum.HP);

        if (pit != null)
        {
            MyPlayer.instance.UseItemPet(pit);
        }

    }

    void UpdateImgSwichPetType()
    {
        // The enum value indexes the sprite array, so spritePetType needs one sprite per type
        // value.
        btnSwichPetType.GetComponent<Image>().sprite = spritePetType[(int)MyPlayer.instance.pet.type];
    }

    void UpdateBtnSwichPetType()
    {
        btnSwichPetType.interactable = MyPlayer.instance.pet.IsInit && MyPlayer.instance.pet.template.tame.can_attack;
    }

    void UpdateBtnSaddle()
    {
        if (SceneIsland.instance == null)
            return;

        // Saddling needs an initialised pet whose template can be ridden and a horizontal
        // pet-to-player distance within TAME_DIST.
        if (MyPlayer.instance.pet.IsInit && MyPlayer.instance.pet.template.tame != null && MyPlayer.instance.pet.template.tame.can_ride &&
            BelnoFen.Utility.MyUtils.getDistanceXZ(SceneIsland.instance.tameManager.Pet.transform, SceneIsland.instance.player) <= TAME_DIST)
            btnSaddle.interactable = true;
        else
            btnSaddle.interactable = false;
    }

    void UpdateBtnNursePet()
    {
        bool canNurse = false;

        // Healing is offered only for a hurt pet when the bag holds an item with an HP stat, the
        // same lookup AddPetHPButton uses.
        if (MyPlayer.instance.pet.IsInit && MyPlayer.instance.pet.HP < MyPlayer.instance.pet.MAX_HP)
        {
            PlayerItemsTemplate pit = MyPlayer.instance.items.GetItemWithStat(StatEnum.HP);

            if (pit != null)
            {
                canNurse = true;
            }
        }
        btnNursePet.interactable = canNurse;
    }

    void SetActiveArray(GameObject[] objs, bool value)
    {
        foreach (GameObject go in objs)
        {
            go.SetActive(value);
        }
    }

}
