/*
 * Keeps the HUD bars for player HP, food and pet HP in step with the player's stats and offers a
 * refill when a bar is low. All three bars refresh on enable and then on their matching update
 * events, and each add button shows only below half fill. An add button uses a matching inventory
 * item if one exists; otherwise it opens a panel. Confirming the panel requests a rewarded video
 * for the remembered bar, and the RewardVideoAdd methods close the panel and add a full maximum of
 * that stat. Instance holds the most recently awakened controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlidersController : MonoBehaviour
{
    /// <summary>
    /// This is the fill fraction below which the add buttons appear.
    /// </summary>
    const float CRITICAL_VALUE = 0.5f;
    const float TIME_WAIT = 0.25f;

    /// <summary>
    /// This is the vertical offset applied to the button panel above the sliders while the pet bar
    /// is hidden.
    /// </summary>
    public float sliderHight;

    #region Sliders & buttons
    public Image HPBar;
    public Image FoodBar;
    public Image petHPBar;

    public GameObject HPAddButton;
    public GameObject FoodAddButton;
    public GameObject petHPAddButton;
    public GameObject petHPPad;

    public GameObject panelAddStat;
    public RectTransform panelBtnAboveSlider;
    #endregion

    enum enumSelectSlider { HP, FOOD, DINO_HP };
    /// <summary>
    /// This is the bar whose add button opened the panel; BtnAddStatYes reads it to choose the
    /// video placement.
    /// </summary>
    enumSelectSlider selectSlider;

    Vector2 BtnAboveSliderPos = Vector2.zero;
    bool BtnAboveSliderPosIsInit = false;

    public static SlidersController Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Listeners are added here and removed in OnDisable in matching pairs, so a disabled HUD gets
    /// no updates.
    /// </summary>
    void OnEnable()
    {
        Events.instance.AddListener<EventUpdateHP>(UpdateHPListener);
        Events.instance.AddListener<EventUpdateFood>(UpdateFoodListener);
        Events.instance.AddListener<EventTamePetUpdateHP>(TamePetUpdateHPListener);

        UpdateHP();
        UpdateFood();
        UpdatePetHP();
    }

    void OnDisable()
    {
        Events.instance.RemoveListener<EventUpdateHP>(UpdateHPListener);
        Events.instance.RemoveListener<EventUpdateFood>(UpdateFoodListener);
        Events.instance.RemoveListener<EventTamePetUpdateHP>(TamePetUpdateHPListener);
    }
    
    void UpdateHPListener(EventUpdateHP arg)
    {
        UpdateHP();
    }

    void UpdateFoodListener(EventUpdateFood arg)
    {
        UpdateFood();
    }

    void TamePetUpdateHPListener(EventTamePetUpdateHP arg)
    {
        UpdatePetHP();
    }

    void UpdateHP()
    {
        // The fill fraction is HP over max HP; for example 30 of 100 gives 0.3, which shows the
        // add button.
        var playerHp = MyPlayer.instance.stats.GetStatValue(StatEnum.HP) /
            MyPlayer.instance.stats.GetStatValue(StatEnum.MAX_HP);

        HPBar.fillAmount = playerHp;

        HPAddButton.SetActive(playerHp < CRITICAL_VALUE);
    }

    void UpdateFood()
    {
        var level = MyPlayer.instance.stats.GetStatValue(StatEnum.FOOD) /
            MyPlayer.instance.stats.GetStatValue(StatEnum.MAX_FOOD);

        FoodBar.fillAmount = level;

        FoodAddButton.SetActive(level < CRITICAL_VALUE);
    }

    void UpdatePetHP()
    {
        // Pet HP of zero or less hides the whole pet bar pad.
        var isActive = MyPlayer.instance.pet.HP > 0;

        petHPPad.SetActive(isActive);

        var level = MyPlayer.instance.pet.HP / MyPlayer.instance.pet.MAX_HP;

        petHPBar.fillAmount = level;

        petHPAddButton.SetActive(level < CRITICAL_VALUE);


        if (panelBtnAboveSlider != null)
        {
            var pos = panelBtnAboveSlider.anchoredPosition;
     

            //Запоминаем изначальные позиции панели кнопок
            if (!BtnAboveSliderPosIsInit)
            { 
                BtnAboveSliderPosIsInit = true;
                BtnAboveSliderPos = pos;
            }

            // The panel's first position is recorded once, so repeated calls never stack the
            // shift. The panel sits there while the pet bar shows and sliderHight away from it
            // while the bar is hidden.
            pos.y = isActive ? BtnAboveSliderPos.y : BtnAboveSliderPos.y + sliderHight;
            panelBtnAboveSlider.anchoredPosition = pos;
        }

    }
    
    public void AddHPButton()
    {
        // A hidden add button means the stat is not low, so the press does nothing.
        if (!HPAddButton.activeSelf) return;

        var hpItem = MyPlayer.instance.items.GetItemWithStat(StatEnum.HP);
        if (hpItem != null)
        {
            MyPlayer.instance.UseItem(hpItem);
        }
        else
        {
            ShowPanelAddStatFromReward(enumSelectSlider.HP);                
        }
    }

    public void AddFoodButton()
    {
        if (!FoodAddButton.activeSelf) return;
        // Food refills stay blocked until the energy tutorial reaches step 4.
        if (MyPlayer.instance.tutorial.EnergyQuestTutorialStep < Survival.Interface.Game.Tutorial.EnergyQuestTutorialStep.STEP4) return;

        var foodItem = MyPlayer.instance.items.GetItemWithStat(StatEnum.FOOD);
        if (foodItem != null)
        {
            MyPlayer.instance.UseItem(foodItem);
        }
        else
        {
            ShowPanelAddStatFromReward(enumSelectSlider.FOOD);
        }
    }

    public void AddPetHPButton()
    {
        if (!petHPAddButton.activeSelf) return;

        // The pet uses the same HP item lookup as the player, but the item is applied through
        // UseItemPet.
        var hpItem = MyPlayer.instance.items.GetItemWithStat(StatEnum.HP);
        if (hpItem != null)
        {
            MyPlayer.instance.UseItemPet(hpItem);
        }
        else
        {
            ShowPanelAddStatFromReward(enumSelectSlider.DINO_HP);
        }
    }

    void ShowPanelAddStatFromReward(enumSelectSlider clickSlider)
    {
        selectSlider = clickSlider;
        panelAddStat.SetActive(true);
    }

    public void RewardVideoAddHp()
    {
        BtnAddStatNo();
        // Closes the panel, then adds an amount equal to the player's max HP.
        MyPlayer.instance.AddHP(MyPlayer.instance.stats.GetStatValue(StatEnum.MAX_HP), false);
    }

    public void RewardVideoAddFood()
    {
        BtnAddStatNo();
        MyPlayer.instance.AddFood(MyPlayer.instance.stats.GetStatValue(StatEnum.MAX_FOOD));
    }

    public void RewardVideoAddDinoHp()
    {
        BtnAddStatNo();
        MyPlayer.instance.pet.AddHP(MyPlayer.instance.pet.MAX_HP);
    }

    public void BtnAddStatYes()
    {
        // A branch closes the panel only when the video call returns true. A false result for the
        // selected bar falls through to the video-not-loaded event.
        if (selectSlider == enumSelectSlider.HP && MyAppodeal.showRewardedVideo("Add_HP"))
        {
            panelAddStat.SetActive(false);
        }
        else if(selectSlider == enumSelectSlider.FOOD && MyAppodeal.showRewardedVideo("Add_Food"))
        {
            panelAddStat.SetActive(false);
        }
        else if (selectSlider == enumSelectSlider.DINO_HP && MyAppodeal.showRewardedVideo("Add_Dino_HP"))
        {
            panelAddStat.SetActive(false);
        }
        else
        {
            WorldEvents.VideoNotLoad();
        }
    }
    public void BtnAddStatNo()
    {
        panelAddStat.SetActive(false);
    }
}
