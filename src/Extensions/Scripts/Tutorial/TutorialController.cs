/*
 * Runs a guided tutorial overlay: one main sequence of steps plus separate apple, energy, rope,
 * bonfire, hunt and dino quest tutorials, each held as an enum value on
 * MyPlayer.instance.tutorial. Each Set*Step method refuses a step that is not ahead of the current
 * one unless CanBreakStep is set. It then stores the step, loads localized text keyed by the step
 * index plus one, reports analytics and stops running coroutines. Finally it moves the Back frame,
 * Hand pointer and text boxes, starts glow, shake or pulse effects and disables every control
 * except the one the player should press. The NextStep* methods first call ResetStepValues to undo
 * the previous step's effects and re-enable its panels, then advance the enum by one. Advancement
 * comes from taps in Update when CanSkip is set, from EventTutorialNextStep and EventTargetFind
 * listeners, from UpdateGoalSlider reaching zero, and from the distance-check coroutine stepping
 * back. ShowAllObject restores the full HUD when the main tutorial ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using BelnoFen.Utility;
using Survival.Obritra;
using Survival.Interface;
using Survival.Interface.Game.Inventory;
using Survival.Interface.Game.Offer;
using Survival.Interface.Game.Sales;
using Survival.Interface.RewardedChest;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Tutorial
{
    /// <summary>
    /// MonoBehaviour whose inspector-assigned objects make up the overlay; the tutorial progress
    /// itself is stored on MyPlayer.instance.tutorial, which this component reads and writes.
    /// </summary>
    public class TutorialController : MonoBehaviour
    {
        /// <summary>
        /// Rectangle that UpdateBack moves and resizes to frame the area each step is about; steps
        /// that need no frame deactivate it.
        /// </summary>
        public RectTransform Back;
        /// <summary>
        /// Pointer placed and animated through UpdateHand, which also reactivates it, so hiding it
        /// earlier in the same step has no lasting effect.
        /// </summary>
        public HandTween Hand;
        /// <summary>
        /// Large message box used by the info steps (CraftInfo, ResourcesInfo, GoodLuck, PetInfo);
        /// each of those steps hides TextBack so only this box shows.
        /// </summary>
        public TutorialMessagePanel MessagePanel;
        /// <summary>
        /// Smaller message box, used only by the ResourcesForAxe step.
        /// </summary>
        public TutorialMessagePanel SmallMessagePanel;
        /// <summary>
        /// Main text box holding Description; UpdateTextPosition activates it and tweens it into
        /// place.
        /// </summary>
        public GameObject TextBack;
        /// <summary>
        /// Second text box, holding DescriptionNext, that the quest tutorials show and hide through
        /// Show and Hide.
        /// </summary>
        public TutorialNextStepPanel TextBackNext;
        /// <summary>
        /// Button inside the main text box; UpdateTextPosition sets it active only when
        /// enableButton is true, and every call in this class passes the default false.
        /// </summary>
        public Button TextBackButton;
        public Text Description;
        public Text DescriptionNext;
        public GameObject ShineEffectGameObject;
        /// <summary>
        /// Single shared gradient object; GradientEffect reparents it under whichever image it
        /// decorates, so at most one gradient exists at a time.
        /// </summary>
        public GameObject GradientEffectGameObject;
        /// <summary>
        /// Template for glow effects: GlowEffect sizes it, keeps it inactive and shows only the
        /// clones it instantiates from it.
        /// </summary>
        public GameObject GlowEffectGameObject;
        /// <summary>
        /// The glow sprites below are picked per GlowTarget in GlowEffect's switch.
        /// </summary>
        public Sprite SmallGlowSprite;
        public Sprite BigGlowSprite;
        public Sprite SlotGlowSprite;
        public Sprite AxeGlowSprite;
        public Sprite AppleGlowSprite;
        public Sprite RopeGlowSprite;
        public Sprite MenuSlotGlowSprite;
        public GameObject AxeTarget;
        public Color GlowTabColor;
        public Color GlowAxeSlotColor;
        public Color GlowFastSlotColor;
        /// <summary>
        /// Assigned directly as the glow image's material, so the colour and fade tweens in
        /// GlowEffect change this one shared asset and every clone that uses it.
        /// </summary>
        public Material GlowMaterial;
        public Material GlowFastSlotMaterial;
        /// <summary>
        /// Progress bar for the CutTree step, filled by UpdateGoalSlider and hidden again by
        /// ResetStepValues.
        /// </summary>
        public Slider GoalSlider;
        public Text GoalText;
        public GameObject GiftTutorial;
        /// <summary>
        /// Number of Stick items CutTree asks for; also the denominator of the slider value and the
        /// right side of the "x / 3" label.
        /// </summary>
        private const int Goal = 3;
        private int _searchTypeId;

        /// <summary>
        /// Every transform that HighlightEffect, ShakeEffect or GlowEffect animates;
        /// RemoveHighlightEffect kills their tweens and restores scale and rotation.
        /// </summary>
        private List<Transform> _highlightedImages = new List<Transform>();
        /// <summary>
        /// Glow clones made by GlowEffect, destroyed by RemoveGlowEffect.
        /// </summary>
        private List<GameObject> _glowObjects = new List<GameObject>();
        /// <summary>
        /// Endlessly restarting glow sequences; they must be killed in RemoveGlowEffect or they
        /// would keep animating after the step ends.
        /// </summary>
        private List<Sequence> _glowSequences = new List<Sequence>();
        /// <summary>
        /// Panels whose buttons, toggles and click triggers were disabled in the current step;
        /// ResetStepValues re-enables each one and starts a new list, and a panel added twice is
        /// simply enabled twice.
        /// </summary>
        private List<Transform> _disabledPanels = new List<Transform>();
        /// <summary>
        /// Endlessly restarting shake sequences from ShakeEffect, killed in RemoveHighlightEffect.
        /// </summary>
        private List<Sequence> _shakeSequence = new List<Sequence>();
        /// <summary>
        /// Last target found by SetToTarget or SetToTargetAnimal, already raised 10 units in y;
        /// CheckToTarget measures the player's distance to it. Vector3.zero means nothing was
        /// found.
        /// </summary>
        private Vector3 targetPosition;
        private RectTransform _textRect;
        private RectTransform _textRectNext;
        /// <summary>
        /// Panel that SetPanelEnable acts on; each caller assigns it immediately before calling.
        /// </summary>
        private Transform _currentPanel;
        /// <summary>
        /// Material the current glow fades; it starts as the template image's material and
        /// GlowEffect replaces it according to the GlowTarget.
        /// </summary>
        private Material _glowEffectMaterial;
        /// <summary>
        /// Size of this component's rect, read once in OnEnable and used as the aspect ratio in
        /// UpdateHand and UpdateBack.
        /// </summary>
        private Vector2 _panelSize;
        private GameObject _targetRing;
        private Transform _shakeTransform;

        /// <summary>
        /// Resets the main step to None whenever the component is enabled, so SetStep's no-repeat
        /// guard accepts the first step again; also caches the rect size, text rects and glow
        /// material used later.
        /// </summary>
        private void OnEnable()
        {
            _panelSize = GetComponent<RectTransform>().rect.size;
            MyPlayer.instance.tutorial.TutorialStep = TutorialSteps.None;
            _textRect = TextBack.GetComponent<RectTransform>();
            _textRectNext = TextBackNext.GetComponent<RectTransform>();
            _glowEffectMaterial = GlowEffectGameObject.GetComponent<Image>().material;
        }

        /// <summary>
        /// Entry point for the main tutorial: tutorialQuest stays false until ShowAllObject sets
        /// it, so a finished tutorial jumps straight to End, which restores the HUD instead of
        /// starting over.
        /// </summary>
        public void SetTutorial()
        {
            if (MyPlayer.instance.tutorial.tutorialQuest == false)
            {
                StartTutorial();
            }
            else
            {
                SetStep(TutorialSteps.End);
            }
        }

        /// <summary>
        /// Hides the whole HUD and the quest menu so that only the controls each step turns back on
        /// are visible, then shows the overlay and starts at CameraMovement.
        /// </summary>
        public void StartTutorial()
        {
            SceneController.instance.tutorialObject.PanelSliders.SetActive(false);
            SceneController.instance.tutorialObject.BtnJump.SetActive(false);
            SceneController.instance.tutorialObject.BtnRun.SetActive(false);
            SceneController.instance.tutorialObject.BtnAction.SetActive(false);
            SceneController.instance.tutorialObject.bntbuild.SetActive(false);
            SceneController.instance.tutorialObject.btnShareScreen.SetActive(false);
            SceneController.instance.tutorialObject.BtnRoulette.SetActive(false);
            SceneController.instance.tutorialObject.BtnSales.SetActive(false);
            SceneController.instance.tutorialObject.BtnOpenOffer.SetActive(false);
            SceneController.instance.tutorialObject.SpecialButton.SetActive(false);
            SceneController.instance.tutorialObject.BtnSwitchCamera.SetActive(false);
            SceneController.instance.tutorialObject.BtnSettings.SetActive(false);
            SceneController.instance.tutorialObject.PanelFastInventory.SetActive(false);
            SceneController.instance.tutorialObject.btnInventory.SetActive(false);
            SceneController.instance.tutorialObject.panelJoystick.SetActive(false);
            (SceneQuest.Instance.MenuQuest).gameObject.SetActive(false);
            GoalSlider.gameObject.SetActive(false);

            Back.gameObject.SetActive(true);
            Hand.gameObject.SetActive(true);
            TextBack.SetActive(true);

            // Marks the main tutorial unfinished; only ShowAllObject sets this back to true.
            MyPlayer.instance.tutorial.tutorialQuest = false;
            SetStep(TutorialSteps.CameraMovement);
        }

        /// <summary>
        /// A mouse-down anywhere advances only when the current step set CanSkip; SetStep clears
        /// that flag each time and only HouseFilter sets it. Tab jumps straight to End.
        /// </summary>
        private void Update()
        {
            if (MyPlayer.instance.tutorial.CanSkip && Input.GetMouseButtonDown(0))
            {
                NextStep();
            }

            if (Input.GetKeyDown(KeyCode.Tab))
            {
                SetStep(TutorialSteps.End);
            }
        }

        /// <summary>
        /// Puts the main step and every quest tutorial step back to None, so every Set*Step guard
        /// accepts any step again, and re-enables the option panel.
        /// </summary>
        public void ResetStep()
        {
            MyPlayer.instance.tutorial.TutorialStep = TutorialSteps.None;
            MyPlayer.instance.tutorial.AppleQuestTutorialStep = AppleQuestTutorialStep.None;
            MyPlayer.instance.tutorial.EnergyQuestTutorialStep = EnergyQuestTutorialStep.None;
            MyPlayer.instance.tutorial.RopeQuestTutorialStep = RopeQuestTutorialStep.None;
            MyPlayer.instance.tutorial.BonfireQuestTutorialStep = BonfireQuestTutorialStep.None;
            MyPlayer.instance.tutorial.HuntQuestTutorialStep = HuntQuestTutorialStep.None;
            MyPlayer.instance.tutorial.DinoQuestTutorialStep = DinoQuestTutorialStep.None;
            UserControlPerson.instance.ResetSteps();
            SceneOption.instance.panelOption.SetEnable(true);
        }

        /// <summary>
        /// Moves the main tutorial to a step and arranges the overlay for it; callers that advance
        /// normally go through NextStep so the previous step's effects are undone first.
        /// </summary>
        public void SetStep(TutorialSteps step)
        {
            // Blocks repeats and backward moves: with the current step at CutTree,
            // SetStep(FindTree) or SetStep(CutTree) returns here unless CanBreakStep is true, as
            // CheckToTarget sets it.
            if (((int)MyPlayer.instance.tutorial.TutorialStep >= (int)step) && (MyPlayer.instance.tutorial.CanBreakStep == false))
                return;

            MyPlayer.instance.tutorial.TutorialStep = step;
            // Skipped while the OpenInventory or CloseInventory flag from an inventory step is
            // still set (ResetStepValues clears both). The key is one-based: a step value of 0
            // reads "#TutorStep1".
            if (MyPlayer.instance.tutorial.CloseInventory == false && MyPlayer.instance.tutorial.OpenInventory == false)
            {
                Description.text = Localization.GetText("#TutorStep" + ((int)MyPlayer.instance.tutorial.TutorialStep + 1));
            }

            // Reports the start only for step values from 0 up to GoodLuck inclusive; None and End
            // are not reported this way.
            if ((int)step >= 0 && (int)step <= (int)TutorialSteps.GoodLuck) Analytics.StartTutorialStep((int)step);

            // Stops the target-tracking and distance-check coroutines of the previous step, and
            // any other coroutine on this component, before the new step starts its own.
            StopAllCoroutines();

            // These flags last for one step only: each case that needs a selected item or skipping
            // sets them again, and clearing CanBreakStep after the guard uses up a one-time
            // permission to go back.
            MyPlayer.instance.tutorial.SelectItemId = 0;
            MyPlayer.instance.tutorial.CanSkip = false;

            MyPlayer.instance.tutorial.CanBreakStep = false;

            switch (MyPlayer.instance.tutorial.TutorialStep)
            {
                case TutorialSteps.CameraMovement:
                    UpdateTextPosition(Vector2.zero);
                    // Positions and sizes are in design units; UpdateBack and UpdateHand rescale
                    // the y values by the screen's aspect ratio.
                    UpdateBack(new Vector2(200, -135), new Vector2(1500, 1500));
                    UpdateHand(new Vector3(0, 0, -90), new Vector2(200, -135), new Vector2(70, 0));
                    break;
                case TutorialSteps.PlayerMovement:
                    UpdateBack(new Vector2(-350, -135), new Vector2(1500, 1500));
                    UpdateHand(Vector3.zero, new Vector2(-260, -170), new Vector2(0, 30));
                    SceneController.instance.tutorialObject.panelJoystick.SetActive(true);
                    break;
                case TutorialSteps.FindTree:
                    UpdateTextPosition(Vector2.zero);
                    Back.gameObject.SetActive(false);
                    Hand.gameObject.SetActive(false);
                    SceneController.instance.tutorialObject.BtnJump.SetActive(true);
                    SceneController.instance.tutorialObject.BtnRun.SetActive(true);
                    // The marker shakes while SetToTarget points it every second at the nearest
                    // object of type id 7; when EventTargetFind arrives, ListenerTargetFind
                    // advances to CutTree.
                    ShakeEffect(SceneController.instance.targetUI.marker);
                    StartCoroutine(SetToTarget(7, TargetUI.TargetAnimationType.Axe));
                    break;
                case TutorialSteps.CutTree:
                    UpdateTextPosition(Vector2.zero);
                    Back.gameObject.SetActive(false);
                    Hand.gameObject.SetActive(false);
                    // Slider and label start at 0 of Goal; UpdateGoalSlider fills them as items
                    // are collected.
                    GoalSlider.gameObject.SetActive(true);
                    GoalSlider.value = 0;
                    GoalText.text = 0 + " / " + Goal;
                    SceneController.instance.tutorialObject.BtnAction.SetActive(true);
                    SceneController.instance.tutorialObject.BtnJump.SetActive(true);
                    SceneController.instance.tutorialObject.BtnRun.SetActive(true);
                    HighlightEffect(SceneController.instance.tutorialObject.BtnAction.transform.GetChild(0), 1.2f, 0.5f, 0.2f);
                    // One-shot listener: ListenerTutorialNextStep removes itself before advancing.
                    Events.instance.AddListener<EventTutorialNextStep>(ListenerTutorialNextStep);
                    MyPlayer.instance.tutorial.neadItem = new ResourceAddItem("Stick", Goal);
                    // targetPosition still holds the last value SetToTarget wrote during FindTree,
                    // because StopAllCoroutines ended that loop; CheckToTarget sends the player
                    // back a step if they walk away from it.
                    StartCoroutine(CheckToTarget());
                    break;
                case TutorialSteps.OpenInventory1:
                    OpenInventory();
                    break;
                case TutorialSteps.OpenCraft:
                    // The same tab index 2 is enabled and glowed, so the highlighted tab is the
                    // one the player can press.
                    SceneOption.instance.panelOption.SetEnable(2);
                    GlowEffect(SceneOption.instance.panelOption.GetToggleTransform(2), GlowTarget.TabOptionSlot);
                    UpdateTextPosition(new Vector2(0f, -250f));
                    Hand.gameObject.SetActive(false);
                    UpdateBack(new Vector2(-120, 190), new Vector2(1500, 1500));
                    break;
                case TutorialSteps.SwitchToWeaponCategiry:
                    ShakeEffect(SceneOption.instance.panelCraft.GetWeaponToggleImage());
                    UpdateBack(new Vector2(-263f, 108f), new Vector2(1500, 1500));
                    break;
                // Frames a larger area, replaces the main text with the small message box and
                // makes the craft panel unresponsive while the player reads.
                case TutorialSteps.ResourcesForAxe:
                    UpdateBack(new Vector2(200f, 0), new Vector2(2200, 2000));
                    TextBack.gameObject.SetActive(false);
                    SmallMessagePanel.ShowMessage(Localization.GetText("#TutorStep" + ((int)MyPlayer.instance.tutorial.TutorialStep + 1)));
                    _currentPanel = SceneOption.instance.panelCraft.transform;
                    _disabledPanels.Add(_currentPanel);
                    SetPanelEnable(false);
                    break;
                case TutorialSteps.CraftAxe:
                    UpdateBack(new Vector2(263, -208f), new Vector2(1500, 1500));
                    UpdateTextPosition(Vector2.zero);
                    _currentPanel = SceneOption.instance.panelCraft.transform;
                    _disabledPanels.Add(_currentPanel);
                    // The whole craft panel is disabled first and then only CraftButton is
                    // re-enabled; reversing these lines would leave the craft button disabled too.
                    SetPanelEnable(false);
                    SceneOption.instance.panelCraft.CraftButton.enabled = true;
                    // The craft animation runs as a coroutine on this component, so the next
                    // step's StopAllCoroutines ends it; ResetStepValues also calls
                    // StopCraftAnimation.
                    StartCoroutine(SceneOption.instance.panelCraft.craftIngredients.CraftAnimation(1));
                    HighlightEffect(SceneOption.instance.panelCraft.craftIngredients.btnCraft.transform, 1.1f, 0.5f, 0.2f);
                    Events.instance.AddListener<EventTutorialNextStep>(ListenerTutorialNextStep);
                    MyPlayer.instance.tutorial.neadItem = new ResourceAddItem("StoneAxe", 1);
                    break;
                case TutorialSteps.CraftInfo:
                    Hand.gameObject.SetActive(false);
                    UpdateBack(new Vector2(0, 0), new Vector2(1500, 1500));
                    TextBack.gameObject.SetActive(false);
                    MessagePanel.ShowMessage(Localization.GetText("#TutorStep" + ((int)MyPlayer.instance.tutorial.TutorialStep + 1)));
                    break;
                case TutorialSteps.GoToInventory:
                    UpdateTextPosition(new Vector2(0, -250));
                    UpdateBack(new Vector2(-190, 220), new Vector2(1500, 1500));
                    SceneOption.instance.panelOption.SetEnable(1);
                    GlowEffect(SceneOption.instance.panelOption.GetToggleTransform(1), GlowTarget.TabOptionSlot);
                    break;
                case TutorialSteps.AxeToFastSlot:
                    UpdateTextPosition(new Vector2(100, -250));
                    UpdateBack(new Vector2(-250, 0), new Vector2(1500, 3000));
                    // Stores item id 1001000 as the tutorial's selected item; UseAxeFromFastSlot
                    // looks up the same id in the fast inventory.
                    MyPlayer.instance.tutorial.SelectItemId = 1001000;
                    GlowEffect(SceneOption.instance.panelInventory.GetSelectedTutorialImage(), GlowTarget.AxeSlot);
                    _currentPanel = SceneOption.instance.panelInventory.transform;
                    _disabledPanels.Add(_currentPanel);
                    // After the inventory panel is disabled, only the selected slot's Toggle and
                    // the fast slot's Button are turned back on, and both get a glow so the player
                    // drags between them.
                    SetPanelEnable(false);
                    SceneOption.instance.panelInventory.GetSelectedTutorialImage().parent.GetComponent<Toggle>().enabled = true;
                    SceneOption.instance.panelInventory.GetFastSlotImage().GetComponent<Button>().enabled = true;
                    GlowEffect(SceneOption.instance.panelInventory.GetFastSlotImage(), GlowTarget.InventorySlot);
                    Events.instance.AddListener<EventTutorialNextStep>(ListenerTutorialNextStep);
                    break;
                case TutorialSteps.ResourcesInfo:
                    Hand.gameObject.SetActive(false);
                    UpdateBack(new Vector2(0, 0), new Vector2(1500, 1500));
                    TextBack.gameObject.SetActive(false);
                    MessagePanel.ShowMessage(Localization.GetText("#TutorStep" + ((int)MyPlayer.instance.tutorial.TutorialStep + 1)));
                    break;
                case TutorialSteps.CloseInventory1:
                    CloseInventory();
                    break;
                case TutorialSteps.UseAxeFromFastSlot:
                    MyPlayer.instance.tutorial.SelectItemId = 1001000;
                    UpdateBack(new Vector2(0f, -220), new Vector2(2800, 1500));
                    UpdateTextPosition(Vector2.zero);
                    // Shakes the fast-inventory entry for item id 1001000 so the player taps the
                    // item placed there in the previous step.
                    ShakeEffect(SceneController.instance.tutorialObject.PanelFastInventory.GetComponentInChildren<PanelInventoryFast>().GetItemTransformById(1001000));
                    break;
                case TutorialSteps.BuilderMode:
                    // Hides the HUD again except the build button and fast inventory, because
                    // earlier steps turned some of these controls back on.
                    SceneController.instance.tutorialObject.PanelSliders.SetActive(false);
                    SceneController.instance.tutorialObject.BtnJump.SetActive(false);
                    SceneController.instance.tutorialObject.BtnRun.SetActive(false);
                    SceneController.instance.tutorialObject.BtnAction.SetActive(false);
                    SceneController.instance.tutorialObject.btnShareScreen.SetActive(false);
                    SceneController.instance.tutorialObject.BtnRoulette.SetActive(false);
                    SceneController.instance.tutorialObject.BtnSales.SetActive(false);
                    SceneController.instance.tutorialObject.BtnOpenOffer.SetActive(false);
                    SceneController.instance.tutorialObject.SpecialButton.SetActive(false);
                    SceneController.instance.tutorialObject.BtnSwitchCamera.SetActive(false);
                    SceneController.instance.tutorialObject.BtnSettings.SetActive(false);
                    SceneController.instance.tutorialObject.panelJoystick.SetActive(false);
                    SceneController.instance.tutorialObject.bntbuild.SetActive(true);
                    SceneController.instance.tutorialObject.PanelFastInventory.SetActive(true);
                    SceneController.instance.tutorialObject.btnInventory.SetActive(false);
                    Back.gameObject.SetActive(false);

                    UpdateTextPosition(new Vector2(0, -250));
                    // Passes changeSprite as true to the hand; the same hand settings are reused
                    // by ExitBuilderMode.
                    UpdateHand(new Vector3(0, 0, -90), new Vector2(-315f, 50f), new Vector2(0, -15f), true, true);
                    Events.instance.AddListener<EventTutorialNextStep>(ListenerTutorialNextStep);
                    break;
                case TutorialSteps.HouseFilter:
                    // The only step that sets CanSkip, so any mouse-down handled in Update
                    // advances past it.
                    MyPlayer.instance.tutorial.CanSkip = true;
                    Hand.gameObject.SetActive(false);
                    UpdateBack(new Vector2(-50f, -180f), new Vector2(2000, 1500));
                    UpdateTextPosition(Vector2.zero);
                    break;
                case TutorialSteps.ExitBuilderMode:
                    // Hand is hidden and then reactivated by UpdateHand below, so the hand ends up
                    // shown.
                    Hand.gameObject.SetActive(false);
                    Back.gameObject.SetActive(false);
                    UpdateTextPosition(new Vector2(0, -250));
                    UpdateHand(new Vector3(0, 0, -90), new Vector2(-315f, 50f), new Vector2(0, -15f), true, true);
                    Events.instance.AddListener<EventTutorialNextStep>(ListenerTutorialNextStep);
                    break;
                case TutorialSteps.GoodLuck:
                    Hand.gameObject.SetActive(false);
                    UpdateBack(new Vector2(0, 0), new Vector2(1500, 1500));
                    TextBack.gameObject.SetActive(false);
                    MessagePanel.ShowMessage(Localization.GetText("#TutorStep" + ((int)MyPlayer.instance.tutorial.TutorialStep + 1)));
                    break;
                // End and any step value without its own case both restore the full HUD.
                case TutorialSteps.End:
                    ShowAllObject();
                    break;
                default:
                    ShowAllObject();
                    break;
            }
        }

        /// <summary>
        /// Adds a pulsing glow behind a target: the template is sized against the target, moved to
        /// the target's parent and cloned there as the first sibling, so the clone draws behind the
        /// target. The clone and its endless sequence are recorded for RemoveGlowEffect.
        /// </summary>
        public void GlowEffect(Transform animateTransform, GlowTarget target = GlowTarget.TabOptionSlot)
        {
            // The target's scale is reset to one so the pulse starts from its base size, and the
            // target is recorded so RemoveHighlightEffect can kill its scale tween.
            _highlightedImages.Add(animateTransform);
            animateTransform.localScale = Vector3.one;

            RectTransform _rectTransform = GlowEffectGameObject.GetComponent<RectTransform>();
            _rectTransform.anchorMax = Vector2.one;
            Image _glowImage = GlowEffectGameObject.GetComponent<Image>();
            GlowEffectGameObject.transform.SetParent(animateTransform);
            // The template stays inactive; only the clone made below is shown.
            GlowEffectGameObject.SetActive(false);

            _rectTransform.anchorMin = Vector2.zero;
            _rectTransform.sizeDelta = Vector2.zero;
            _glowImage.preserveAspect = true;

            switch (target)
            {
                case GlowTarget.TabOptionSlot:
                    // Anchors run from zero to anchorMax of the target's rect, so a factor above 1
                    // lets the glow extend past the target's right and top edges; with 1.2 it
                    // reaches 20% beyond them.
                    _rectTransform.anchorMax = Vector2.one * 1f;
                    _rectTransform.sizeDelta = new Vector2(1f, 1f);
                    _glowEffectMaterial = GlowMaterial;
                    _glowImage.sprite = SmallGlowSprite;
                    _glowImage.material = GlowMaterial;
                    _glowEffectMaterial.color = GlowTabColor;
                    break;
                case GlowTarget.InventoryButton:
                    _rectTransform.anchorMax = Vector2.one * 1.2f;
                    _rectTransform.sizeDelta = new Vector2(1f, 1f);
                    _glowEffectMaterial = GlowMaterial;
                    _glowImage.sprite = BigGlowSprite;
                    _glowImage.material = GlowMaterial;
                    _glowEffectMaterial.color = GlowTabColor;
                    break;
                case GlowTarget.InventorySlot:
                    _rectTransform.anchorMax = Vector2.one * 1.2f;
                    _rectTransform.sizeDelta = new Vector2(1f, 1f);
                    _glowEffectMaterial = GlowFastSlotMaterial;
                    _glowImage.sprite = SlotGlowSprite;
                    _glowImage.material = GlowFastSlotMaterial;
                    // Sets the colour through the image, which at this point holds
                    // GlowFastSlotMaterial, the same material assigned to _glowEffectMaterial.
                    _glowImage.material.color = GlowFastSlotColor;
                    break;
                case GlowTarget.AxeSlot:
                    _rectTransform.anchorMax = Vector2.one * 1.1f;
                    _rectTransform.sizeDelta = new Vector2(0f, -1f);
                    _glowEffectMaterial = GlowMaterial;
                    _glowImage.material = GlowMaterial;
                    _glowEffectMaterial.color = GlowAxeSlotColor;
                    _glowImage.sprite = AxeGlowSprite;
                    break;
                case GlowTarget.Apple:
                    _rectTransform.anchorMax = Vector2.one * 1.3f;
                    _rectTransform.sizeDelta = new Vector2(0f, -1f);
                    _glowEffectMaterial = GlowMaterial;
                    _glowImage.material = GlowMaterial;
                    _glowEffectMaterial.color = GlowAxeSlotColor;
                    _glowImage.sprite = AppleGlowSprite;
                    break;
                case GlowTarget.Rope:
                    _rectTransform.anchorMax = Vector2.one * 1.3f;
                    _rectTransform.sizeDelta = new Vector2(0f, -1f);
                    _glowEffectMaterial = GlowMaterial;
                    _glowImage.material = GlowMaterial;
                    _glowEffectMaterial.color = GlowAxeSlotColor;
                    _glowImage.sprite = RopeGlowSprite;
                    break;
                case GlowTarget.InventoryMenu:
                    _rectTransform.anchorMax = Vector2.one * 1.2f;
                    _rectTransform.sizeDelta = new Vector2(1f, 1f);
                    _glowEffectMaterial = GlowMaterial;
                    _glowImage.material = GlowMaterial;
                    _glowEffectMaterial.color = GlowTabColor;
                    _glowImage.sprite = MenuSlotGlowSprite;
                    break;
            }

            // SetParent keeps the world position by default, so the size and position set while
            // the template sat under the target carry over when it moves to the target's parent.
            _rectTransform.position = animateTransform.position;
            GlowEffectGameObject.transform.SetParent(animateTransform.parent);
            GlowEffectGameObject.transform.SetAsFirstSibling();
            GameObject _glowObject = Instantiate(GlowEffectGameObject, animateTransform.parent);
            _glowObject.transform.SetAsFirstSibling();

            _glowObject.SetActive(true);
            _glowObjects.Add(_glowObject);
            _glowObject.transform.localScale = Vector3.one;
            // Forces the material's alpha back to 1 so each glow starts opaque, even if an earlier
            // fade on this shared material stopped halfway.
            _glowEffectMaterial.color = new Color(_glowEffectMaterial.color.r, _glowEffectMaterial.color.g, _glowEffectMaterial.color.b, 1);
            _glowEffectMaterial.DOKill();
            // Sets DOTween's global time scale, which affects every DOTween tween; the
            // SetUpdate(true) calls below run these tweens on unscaled time, so they also play
            // while Time.timeScale is 0.
            DOTween.timeScale = 1;
            Sequence glowSequence = DOTween.Sequence();

            // Scales the target to 1.1 over 0.5 s and back over 0.5 s, because two yoyo loops play
            // the tween forward and then in reverse.
            glowSequence.Append(animateTransform.DOScale(Vector3.one * 1.1f, 0.5f)
                .SetLoops(2, LoopType.Yoyo)
                .SetEase(Ease.Linear)
                .SetUpdate(true).SetDelay(0.5f));

            // At the sequence start the glow material fades to alpha 0.5 over 0.25 s and back to 1
            // over 0.25 s.
            glowSequence.Insert(0, _glowEffectMaterial.DOFade(0.5f, 0.25f).SetLoops(2, LoopType.Yoyo)
                .SetEase(Ease.Linear).SetUpdate(true).SetDelay(0.0f));

            // The clone pulses like the target; the OnComplete attaches to the whole sequence and
            // restarts it, so the glow repeats until RemoveGlowEffect kills it.
            glowSequence.Insert(0, _glowObject.transform.DOScale(Vector3.one * 1.1f, 0.5f)
                .SetLoops(2, LoopType.Yoyo).SetDelay(0.5f)
                .SetEase(Ease.Linear).SetUpdate(true)).OnComplete(() =>
            {
                glowSequence.Restart();
            });
            _glowSequences.Add(glowSequence);
        }

        /// <summary>
        /// Pulses a transform up to scale and back, then DORestart replays its tweens so the pulse
        /// repeats. For the action button (1.2, 0.5, 0.2) this is a 0.5 s delay, 0.2 s up to 1.2
        /// and 0.2 s back. It is stopped only through DOKill in RemoveHighlightEffect.
        /// </summary>
        private void HighlightEffect(Transform animateTransform, float scale = 1.1f, float delay = 1f, float duration = 0.5f)
        {
            _highlightedImages.Add(animateTransform);

            animateTransform.DOScale(Vector3.one * scale, duration)
                .SetLoops(2, LoopType.Yoyo)
                .SetEase(Ease.Linear)
                .SetUpdate(true).SetDelay(delay).SetRecyclable().Play()
                .OnComplete(() => { animateTransform.DORestart(); });
        }

        /// <summary>
        /// Moves the single shared gradient object into the image and stretches it over the lower
        /// part of the image's rect: 100% of its width and 85% of its height, or 81% and 65% plus 5
        /// units for a close button. As the first child it draws beneath the image's other
        /// children, and GradientEffect.PlayAnimation handles the timing.
        /// </summary>
        private void GradientEffect(Transform imageTransform, float delay, float duration, bool closeButton = false)
        {
            GradientEffectGameObject.transform.SetParent(imageTransform);
            GradientEffectGameObject.SetActive(true);
            GradientEffectGameObject.GetComponent<RectTransform>().anchorMin = Vector2.zero;
            if (closeButton)
            {
                GradientEffectGameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.81f, 0.65f);
                GradientEffectGameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 5f);
            }
            else
            {
                GradientEffectGameObject.GetComponent<RectTransform>().anchorMax = new Vector2(1, 0.85f);
                GradientEffectGameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0f);
            }
            GradientEffectGameObject.GetComponent<RectTransform>().position = imageTransform.position;
            GradientEffectGameObject.transform.SetAsFirstSibling();
            GradientEffectGameObject.GetComponent<GradientEffect>().PlayAnimation(delay, duration);
        }

        /// <summary>
        /// Builds an endless attention loop: scale up to 1.2 over 0.25 s, a z-axis punch rotation
        /// of up to 15 degrees over 0.7 s with 6 vibrations, then scale back to 1 over 0.25 s. On
        /// completion the sequence restarts, and it is recorded for RemoveHighlightEffect.
        /// </summary>
        public void ShakeEffect(Transform animateTransform, bool delay = false, bool animateScale = true)
        {
            _highlightedImages.Add(animateTransform);

            Sequence sequence = DOTween.Sequence();
            sequence = sequence.Append(animateTransform.DOScale(Vector3.one * 1.2f, 0.25f)
                    .SetEase(Ease.Linear)
                    .SetUpdate(true)
                    .SetDelay(0.5f));
                    
            sequence.Append(animateTransform.DOPunchRotation(new Vector3(0f, 0f, 15f), 0.7f, 6, 5f)
                    .SetEase(Ease.Linear)
                    .SetUpdate(true)
                    .SetDelay(0.1f));
            
            sequence.Append(animateTransform.DOScale(Vector3.one * 1f, 0.25f)
                    .SetEase(Ease.Linear)
                    .SetUpdate(true)
                    .SetDelay(0.0f))
                    .OnComplete(() => {
                        sequence.Restart();
                    });
            
            _shakeSequence.Add(sequence);
        }

        /// <summary>
        /// DOKill stops every tween whose target is one of these transforms, including
        /// HighlightEffect's repeating pulse and GlowEffect's scale tween. Scale and world rotation
        /// are then reset, so an effect cut off midway leaves no tilt or enlargement.
        /// </summary>
        public void RemoveHighlightEffect()
        {
            foreach (Transform image in _highlightedImages)
            {
                image.DOKill();
                image.localScale = Vector3.one;
                image.rotation = Quaternion.identity;
            }

            _highlightedImages = new List<Transform>();

            foreach (Sequence shakeSequence in _shakeSequence)
            {
                shakeSequence.Kill();
            }
        }

        /// <summary>
        /// Destroys only the clones; the inactive template stays under its last parent and is
        /// resized by the next GlowEffect call.
        /// </summary>
        public void RemoveGlowEffect()
        {
            foreach (GameObject effectClone in _glowObjects)
            {
                Destroy(effectClone);
            }
            _glowObjects = new List<GameObject>();

            foreach (Sequence sequence in _glowSequences)
            {
                sequence.Kill();
            }
            _glowSequences = new List<Sequence>();
        }

        /// <summary>
        /// Enables or disables the components (Buttons, Toggles, UniRx click triggers) under
        /// _currentPanel rather than the GameObjects, so the panel stays visible but stops
        /// responding. GetComponentsInChildren skips inactive children by default, so controls that
        /// were inactive at this moment keep their own state.
        /// </summary>
        private void SetPanelEnable(bool enable)
        {
            if (_currentPanel == null)
            {
                return;
            }

            Button[] _buttons = _currentPanel.GetComponentsInChildren<Button>();
            foreach (Button _button in _buttons)
            {
                _button.enabled = enable;
            }

            Toggle[] _toggles = _currentPanel.GetComponentsInChildren<Toggle>();
            foreach (Toggle _toggle in _toggles)
            {
                _toggle.enabled = enable;
            }

            UniRx.Triggers.ObservablePointerClickTrigger[] _taps = _currentPanel.GetComponentsInChildren<UniRx.Triggers.ObservablePointerClickTrigger>();
            foreach (UniRx.Triggers.ObservablePointerClickTrigger _tap in _taps)
            {
                _tap.enabled = enable;
            }
        }

        /// <summary>
        /// Keeps x and rescales y by 1.7 divided by the panel's aspect ratio. On a 1920x1080 panel
        /// (ratio about 1.778) a y of -135 becomes about -129.1; when the ratio is exactly 1.7, y
        /// is unchanged.
        /// </summary>
        private void UpdateHand(Vector3 rotation, Vector2 position, Vector2 offset, bool startTween = true, bool changeSprite = false)
        {
            float _ratio = (_panelSize.x / _panelSize.y);
            Vector2 _anchoredPosition = new Vector2(position.x, position.y * 1.7f / _ratio);
            Hand.gameObject.SetActive(true);
            Hand.SetRotation(rotation);
            Hand.SetTweener(_anchoredPosition, offset, startTween, changeSprite);
        }

        /// <summary>
        /// Width is kept and height and y are rescaled by 1.7 over the aspect ratio; with a ratio
        /// of 2, size (1500, 1500) becomes (1500, 1275). A visible frame glides to the new place
        /// over 0.4 s; a hidden one is activated, placed at once and fades in from alpha 0 over 0.4
        /// s.
        /// </summary>
        private void UpdateBack(Vector2 position, Vector2 sizeDelta)
        {
            float _ratio = _panelSize.x / _panelSize.y;
            Vector2 size = new Vector2(sizeDelta.x, sizeDelta.y * 1.7f / _ratio);

            Vector2 _anchoredPosition = new Vector2(position.x, position.y * 1.7f / _ratio);

            if (Back.gameObject.activeInHierarchy)
            {
                Back.DOAnchorPos(_anchoredPosition, 0.4f).SetUpdate(true).SetEase(Ease.OutExpo).Play();
                Back.DOSizeDelta(size, 0.4f).SetUpdate(true).SetEase(Ease.OutExpo).Play();
            }
            else
            {
                Back.gameObject.SetActive(true);
                // From() makes the fade run from alpha 0 to the image's current alpha.
                Back.GetComponent<Image>().DOFade(0, 0.4f).From().SetUpdate(true).Play();
                Back.anchoredPosition = _anchoredPosition;
                Back.sizeDelta = size;
            }
        }

        /// <summary>
        /// Activates the main text box and tweens it to the given anchored position over 0.4 s; the
        /// button is shown only when enableButton is true.
        /// </summary>
        private void UpdateTextPosition(Vector2 position, bool enableButton = false)
        {
            TextBack.gameObject.SetActive(true);
            TextBackButton.gameObject.SetActive(enableButton);
            _textRect.DOAnchorPos(position, 0.4f).SetUpdate(true).SetEase(Ease.InOutExpo).Play();
        }

        private void UpdateTextNextPosition(Vector2 position, TutorialStage stage)
        {
            TextBackNext.Show(position, stage);
        }

        /// <summary>
        /// Ends the main tutorial: marks tutorialQuest true, re-enables the option panel, shows
        /// every HUD control and hides the overlay. The sales and offer buttons follow the current
        /// values of their checkers' reactive flags, and the share button stays hidden on the iOS
        /// market.
        /// </summary>
        public void ShowAllObject()
        {
            SceneOption.instance.panelOption.SetEnable(true);
            MyPlayer.instance.tutorial.tutorialQuest = true;
            SceneController.instance.tutorialObject.PanelSliders.SetActive(true);
            SceneController.instance.tutorialObject.BtnJump.SetActive(true);
            SceneController.instance.tutorialObject.BtnRun.SetActive(true);
            SceneController.instance.tutorialObject.BtnAction.SetActive(true);
            SceneController.instance.tutorialObject.bntbuild.SetActive(true);
            if (BuildSettings.Market != TargetMarket.IOS)
            {
                SceneController.instance.tutorialObject.btnShareScreen.SetActive(true);
            }
            else
            {
                SceneController.instance.tutorialObject.btnShareScreen.SetActive(false);
            }
            SceneController.instance.tutorialObject.BtnRoulette.SetActive(true);
            SceneController.instance.tutorialObject.BtnSales.SetActive(SalesChecker.Instance.HasSales.Value);
            SceneController.instance.tutorialObject.BtnOpenOffer.SetActive(OfferChecker.Instance.HasOffers.Value);
            SceneController.instance.tutorialObject.SpecialButton.SetActive(true);
            SceneController.instance.tutorialObject.BtnSwitchCamera.SetActive(true);
            SceneController.instance.tutorialObject.BtnSettings.SetActive(true);
            SceneController.instance.tutorialObject.PanelFastInventory.SetActive(true);
            SceneController.instance.tutorialObject.btnInventory.SetActive(true);
            SceneController.instance.tutorialObject.panelJoystick.SetActive(true);
            (SceneQuest.Instance.MenuQuest).gameObject.SetActive(true);

            Back.gameObject.SetActive(false);
            Hand.gameObject.SetActive(false);
            TextBack.SetActive(false);
            TextBackNext.Hide();

            // The daily reward is shown only once the apple quest tutorial has reached its End
            // step.
            if (MyPlayer.instance.tutorial.AppleQuestTutorialStep == AppleQuestTutorialStep.End)
            {
                SceneOther.instance.dailyRewardManager.Show();
            }

            if (MyPlayer.instance.pet.isRiding)
            {
                SceneController.instance.panelInteractionTame.BtnSaddleClick();
            }

            // The offer panel opens only when network time is available, after its root canvas has
            // been switched on.
            if (MyNetworkTime.Instance.isNetworkTime)
            {
                CanvasSwitcher.SwitchOnCanvas(SceneOffer.Instance.PanelOffer.transform.root.GetComponent<Canvas>(), () =>
                {
                    SceneOffer.Instance.PanelOffer.Show();
                });
            }

            RewardedVideoChecker.Instance.StartChestTimer();
        }

        /// <summary>
        /// Jumps to End; SetStep's guard blocks this only if the main step is already at End or
        /// beyond and CanBreakStep is false.
        /// </summary>
        public void SkipTutorial()
        {
            SetStep(TutorialSteps.End);
        }

        /// <summary>
        /// Undoes the current step's effects, then advances by one enum value, for example from
        /// CameraMovement to PlayerMovement; the order of the TutorialSteps members therefore
        /// defines the order of the tutorial.
        /// </summary>
        public void NextStep()
        {
            ResetStepValues();
            TutorialSteps _step = (TutorialSteps)(((int)MyPlayer.instance.tutorial.TutorialStep) + 1);
            SetStep(_step);
        }

        /// <summary>
        /// Shared cleanup used by every NextStep* method and by CheckToTarget. It clears the
        /// inventory flags, hides the slider, gradient and target marker, and removes highlights
        /// and glows. It then re-enables every disabled panel through _currentPanel, which
        /// afterwards points at the last panel re-enabled.
        /// </summary>
        public void ResetStepValues()
        {
            MyPlayer.instance.tutorial.OpenInventory = false;
            MyPlayer.instance.tutorial.CloseInventory = false;
            GoalSlider.gameObject.SetActive(false);
            GradientEffectGameObject.gameObject.SetActive(false);
            SceneController.instance.targetUI.Disable();
            RemoveHighlightEffect();
            RemoveGlowEffect();
            foreach (Transform _panel in _disabledPanels)
            {
                _currentPanel = _panel;
                SetPanelEnable(true);
            }
            _disabledPanels = new List<Transform>();
            SceneOption.instance.panelCraft.craftIngredients.StopCraftAnimation();
        }

        /// <summary>
        /// Main tutorial sub-step: sets the OpenInventory flag, which makes SetStep leave
        /// Description alone, writes its own text and makes the inventory button the visible,
        /// glowing target.
        /// </summary>
        private void OpenInventory()
        {
            MyPlayer.instance.tutorial.OpenInventory = true;
            Description.text = Localization.GetText("#TutorStepOpenInventory");
            UpdateBack(new Vector2(-180, -245), new Vector2(1500f, 1500));
            UpdateTextPosition(Vector2.zero);
            Hand.gameObject.SetActive(false);
            SceneController.instance.tutorialObject.PanelFastInventory.SetActive(true);
            SceneController.instance.tutorialObject.btnInventory.SetActive(true);
            GlowEffect(SceneController.instance.tutorialObject.btnInventory.transform, GlowTarget.InventoryButton);
        }

        /// <summary>
        /// Main tutorial sub-step for closing the inventory: hides the inventory button and draws
        /// attention to the option panel's close button with a gradient and a pulse.
        /// </summary>
        private void CloseInventory()
        {
            MyPlayer.instance.tutorial.CloseInventory = true;
            UpdateTextPosition(Vector2.zero);
            Description.text = Localization.GetText("#TutorStepCloseInventory");
            SceneController.instance.tutorialObject.btnInventory.SetActive(false);
            UpdateBack(new Vector2(270, 220), new Vector2(1500, 1500));
            GradientEffect(SceneOption.instance.panelOption.CloseButton.transform, 0.2f, 0.9f, true);
            HighlightEffect(SceneOption.instance.panelOption.CloseButton.transform, 1.1f, 0.5f, 0.3f);
        }

        /// <summary>
        /// Every second it finds the object of typeId nearest the player and points the target
        /// marker 10 units above it. Vector3.zero counts as "none found", so the marker is not
        /// moved that round. The loop ends only when StopAllCoroutines runs in the next Set*Step
        /// call or the component is disabled.
        /// </summary>
        private IEnumerator SetToTarget(int typeId, TargetUI.TargetAnimationType animationType)
        {
            _searchTypeId = typeId;
            targetPosition = Vector3.zero;
            // Registers for EventTargetFind; ListenerTargetFind removes the registration when it
            // advances the main tutorial.
            Events.instance.AddListener<EventTargetFind>(ListenerTargetFind);

            while (true)
            {
                List<Vector3> _objects = SceneIsland.instance.spawnResourceController.GetObject(typeId);
                targetPosition = MyUtils.GetNear(SceneIsland.instance.player.position, _objects);
                if (targetPosition != Vector3.zero)
                {
                    targetPosition = new Vector3(targetPosition.x, targetPosition.y + 10, targetPosition.z);
                    SceneController.instance.targetUI.SetTargetPosition(targetPosition, animationType);
                }
                yield return new WaitForSeconds(1.0f);
            }
        }

        /// <summary>
        /// Same nearest-target search as SetToTarget but for animals, with the spear marker and
        /// checked every frame; it registers no event listener.
        /// </summary>
        private IEnumerator SetToTargetAnimal(int typeId)
        {
            _searchTypeId = typeId;
            targetPosition = Vector3.zero;

            while (true)
            {
                List<Vector3> _objects = SceneIsland.instance.spawnAnimalController.GetObject(typeId);
                targetPosition = MyUtils.GetNear(SceneIsland.instance.player.position, _objects);
                if (targetPosition != Vector3.zero)
                {
                    targetPosition = new Vector3(targetPosition.x, targetPosition.y + 10, targetPosition.z);
                    SceneController.instance.targetUI.SetTargetPosition(targetPosition, TargetUI.TargetAnimationType.Spear);
                }
                yield return new WaitForEndOfFrame();
            }
        }

        /// <summary>
        /// Watches the CutTree step: each second, if the player is farther than TargetUI.MIN_DIST
        /// from targetPosition, it undoes the step and goes back one step. CanBreakStep is set
        /// first so SetStep accepts the backward move.
        /// </summary>
        private IEnumerator CheckToTarget()
        {
            MyPlayer.instance.tutorial.CanBreakStep = true;
            while (true)
            {
                float distToPlayer = Vector3.Distance(SceneIsland.instance.player.position, targetPosition);
                if (distToPlayer > TargetUI.MIN_DIST)
                {
                    ResetStepValues();
                    // Subtracting 1 from the enum gives the previous member; SetStep then calls
                    // StopAllCoroutines, and the yield break right after ends this coroutine.
                    SetStep(MyPlayer.instance.tutorial.TutorialStep - 1);
                    yield break;
                }

                yield return new WaitForSeconds(1.0f);
            }
        }

        /// <summary>
        /// While the apple quest's Progress step is active the event is ignored and the listener
        /// stays registered; that quest's PressArrow step removes it. Otherwise it unregisters
        /// itself and advances the main tutorial.
        /// </summary>
        private void ListenerTargetFind(EventTargetFind arg)
        {
            if (MyPlayer.instance.tutorial.AppleQuestTutorialStep != AppleQuestTutorialStep.Progress)
            {
                Events.instance.RemoveListener<EventTargetFind>(ListenerTargetFind);
                NextStep();
            }
        }

        /// <summary>
        /// Removes itself before advancing, so one event moves the tutorial exactly one step even
        /// though several steps register this listener.
        /// </summary>
        private void ListenerTutorialNextStep(EventTutorialNextStep arg)
        {
            Events.instance.RemoveListener<EventTutorialNextStep>(ListenerTutorialNextStep);
            NextStep();
        }

        /// <summary>
        /// The label and bar show Goal minus currentValue, so currentValue counts what is still
        /// missing: with 2 left the label reads "1 / 3" and the bar moves to about 0.333. At 0 left
        /// it reads "3 / 3", fills the bar, and advances once the 0.5 s tween completes.
        /// </summary>
        public void UpdateGoalSlider(int currentValue)
        {
            GoalText.text = Goal - currentValue + " / " + Goal;
            GoalSlider.DOValue(((float)Goal - currentValue) / Goal, 0.5f).SetUpdate(true).SetEase(Ease.OutExpo).Play().OnComplete(() =>
            {
                if (currentValue <= 0)
                {
                    NextStep();
                }
            });
        }

        /// <summary>
        /// Apple quest tutorial, built like SetStep: the same forward-only guard on its own enum,
        /// and one key "#AppleTutorStep" plus step index plus one written to both text boxes.
        /// Analytics are reported up to FinalStep.
        /// </summary>
        public void SetQuestStep(AppleQuestTutorialStep step)
        {
            if (((int)MyPlayer.instance.tutorial.AppleQuestTutorialStep >= (int)step) && (MyPlayer.instance.tutorial.CanBreakStep == false))
                return;

            MyPlayer.instance.tutorial.AppleQuestTutorialStep = step;
            DescriptionNext.text = Localization.GetText("#AppleTutorStep" + ((int)MyPlayer.instance.tutorial.AppleQuestTutorialStep + 1));
            Description.text = Localization.GetText("#AppleTutorStep" + ((int)MyPlayer.instance.tutorial.AppleQuestTutorialStep + 1));

            if ((int)step >= 0 && (int)step <= (int)AppleQuestTutorialStep.FinalStep) Analytics.StartAppleTutorialStep((int)step);

            StopAllCoroutines();

            switch (MyPlayer.instance.tutorial.AppleQuestTutorialStep)
            {
                case AppleQuestTutorialStep.PressQuestMenu:
                    break;
                case AppleQuestTutorialStep.SelectQuestInfo:
                    UpdateBack(new Vector2(-50f, 110f), new Vector2(3000f, 800f));
                    UpdateTextPosition(Vector2.up * -220f);
                    break;
                case AppleQuestTutorialStep.QuestConditionInfo:
                    TextBack.gameObject.SetActive(false);
                    Back.gameObject.SetActive(false);
                    // The timer fires after one second of real time and is not a coroutine, so
                    // StopAllCoroutines does not cancel it; the frame appears a second later even
                    // if the step has changed by then.
                    Observable.Timer(TimeSpan.FromSeconds(1), Scheduler.MainThreadIgnoreTimeScale).Subscribe(x => { UpdateBack(new Vector2(20f, 30f), new Vector2(3000f, 800f)); });
                    UpdateTextNextPosition(Vector2.up * -290f, TutorialStage.Apple);
                    break;
                case AppleQuestTutorialStep.QuestRewardInfo:
                    UpdateBack(new Vector2(20f, -150f), new Vector2(3000f, 800f));
                    UpdateTextNextPosition(Vector2.zero, TutorialStage.Apple);
                    break;
                case AppleQuestTutorialStep.CloseQuest:
                    UpdateBack(new Vector2(270, 220), new Vector2(1500f, 1500));
                    TextBackNext.Hide();
                    UpdateTextPosition(Vector2.up * -220f);
                    break;
                case AppleQuestTutorialStep.Progress:
                    Back.gameObject.SetActive(false);
                    TextBack.gameObject.SetActive(false);
                    ShakeEffect(SceneController.instance.targetUI.marker);
                    // Points the marker at the nearest object of type id 2 with the leaf
                    // animation; ListenerTargetFind ignores the find events during this step.
                    StartCoroutine(SetToTarget(2, TargetUI.TargetAnimationType.Leaf));
                    break;
                case AppleQuestTutorialStep.PressArrow:
                    // Removes the listener SetToTarget registered during Progress, since this
                    // quest does not use it to advance.
                    Events.instance.RemoveListener<EventTargetFind>(ListenerTargetFind);
                    UpdateBack(new Vector2(-320f, -30f), new Vector2(1800, 1500));
                    UpdateTextPosition(Vector2.up);
                    ShakeEffect(SceneQuest.Instance.MenuQuest.OpenScrollTransform);
                    // Both panels are disabled first and then only the arrow's click trigger is
                    // re-enabled; the opposite order would leave the arrow disabled as well.
                    DisablePanel(SceneQuest.Instance.MenuQuest.transform);
                    DisablePanel(SceneController.instance.panelController.transform);
                    SceneQuest.Instance.MenuQuest.OpenScrollTransform.GetComponent<UniRx.Triggers.ObservablePointerClickTrigger>().enabled = true;
                    break;
                case AppleQuestTutorialStep.PressQuestIcon:
                    UpdateBack(new Vector2(-370f, -70f), new Vector2(1900, 1500));
                    UpdateTextPosition(Vector2.up);
                    ShakeEffect(SceneQuest.Instance.MenuQuest.MainScroll.AppleQuestBoxTransfom);
                    DisablePanel(SceneQuest.Instance.MenuQuest.transform);
                    DisablePanel(SceneController.instance.panelController.transform);
                    SceneQuest.Instance.MenuQuest.MainScroll.AppleQuestBoxTransfom.GetComponent<UniRx.Triggers.ObservablePointerClickTrigger>().enabled = true;
                    break;
                case AppleQuestTutorialStep.ClaimReward:
                    UpdateTextPosition(Vector2.up * 0f);
                    Back.gameObject.SetActive(false);
                    Observable.Timer(TimeSpan.FromSeconds(1), Scheduler.MainThreadIgnoreTimeScale).Subscribe(x => { UpdateBack(new Vector2(50f, -170f), new Vector2(3000f, 800f)); });
                    break;
                case AppleQuestTutorialStep.FinalStep:
                    TextBack.gameObject.SetActive(false);
                    Back.gameObject.SetActive(false);
                    UpdateTextNextPosition(Vector2.up * 0f, TutorialStage.Apple);
                    break;
                case AppleQuestTutorialStep.End:
                    TextBackNext.Hide();
                    // Reports the end of the apple quest tutorial to analytics.
                    Analytics.EndAppleTutorialStep();
                    break;
            }
        }

        /// <summary>
        /// Undoes the current effects and moves the apple quest tutorial to the next enum value.
        /// </summary>
        public void NextStepQuest()
        {
            ResetStepValues();
            AppleQuestTutorialStep _step = (AppleQuestTutorialStep)(((int)MyPlayer.instance.tutorial.AppleQuestTutorialStep) + 1);
            SetQuestStep(_step);
        }

        /// <summary>
        /// Energy quest tutorial with the same guard, text lookup ("#EnergyTutorStep") and
        /// analytics pattern as SetStep, reporting starts up to ClaimReward.
        /// </summary>
        public void SetEnergyStep(EnergyQuestTutorialStep step)
        {
            if (((int)MyPlayer.instance.tutorial.EnergyQuestTutorialStep >= (int)step) && (MyPlayer.instance.tutorial.CanBreakStep == false))
                return;

            MyPlayer.instance.tutorial.EnergyQuestTutorialStep = step;
            DescriptionNext.text = Localization.GetText("#EnergyTutorStep" + ((int)MyPlayer.instance.tutorial.EnergyQuestTutorialStep + 1));
            Description.text = Localization.GetText("#EnergyTutorStep" + ((int)MyPlayer.instance.tutorial.EnergyQuestTutorialStep + 1));

            if ((int)step >= 0 && (int)step <= (int)EnergyQuestTutorialStep.ClaimReward) Analytics.StartEnergyTutorialStep((int)step);

            StopAllCoroutines();

            switch (MyPlayer.instance.tutorial.EnergyQuestTutorialStep)
            {
                case EnergyQuestTutorialStep.LowEnergy:
                    UpdateBack(new Vector2(-270f, 250f), new Vector2(2000, 2000));
                    UpdateTextNextPosition(Vector2.up * -290f, TutorialStage.Energy);
                    break;
                case EnergyQuestTutorialStep.OpenQuest:
                    // Disables every button, toggle and click trigger under the scene controller
                    // until the next ResetStepValues.
                    DisablePanel(SceneController.instance.transform);
                    Back.gameObject.SetActive(false);
                    TextBackNext.Hide();
                    break;
                case EnergyQuestTutorialStep.AcceptQuest:
                    Back.gameObject.SetActive(false);
                    // Two independent one-second real-time timers move the frame and show the
                    // second text box together; like every Observable.Timer here, they are not
                    // cancelled by a step change.
                    Observable.Timer(TimeSpan.FromSeconds(1), Scheduler.MainThreadIgnoreTimeScale).Subscribe(x => { UpdateBack(new Vector2(20f, 30f), new Vector2(3000f, 800f)); });
                    Observable.Timer(TimeSpan.FromSeconds(1), Scheduler.MainThreadIgnoreTimeScale).Subscribe(x => { UpdateTextNextPosition(Vector2.up * -290f, TutorialStage.Energy); });
                    break;
                case EnergyQuestTutorialStep.Progress:
                    Back.gameObject.SetActive(false);
                    TextBackNext.Hide();
                    GlowEffect(SceneController.instance.tutorialObject.btnInventory.transform, GlowTarget.InventoryButton);
                    // Stores item id 28 as the tutorial's selected item.
                    MyPlayer.instance.tutorial.SelectItemId = 28;
                    // Tops the Apple count up to 5: with 2 apples, 3 are added; with none, 5 are
                    // added; with 5 or more, nothing changes.
                    PlayerItemsTemplate _appleItem = MyPlayer.instance.items.Items.Find(itm => itm.itemInfo.itemName == "Apple");
                    if (_appleItem == null || _appleItem.itemCount < 5)
                    {
                        if (_appleItem == null)
                            MyPlayer.instance.AddItem("Apple", 5, false);
                        else
                            MyPlayer.instance.AddItem("Apple", (5 - _appleItem.itemCount), false);
                    }
                    break;
                case EnergyQuestTutorialStep.ClaimReward:
                    UpdateTextNextPosition(Vector2.up * 0f, TutorialStage.Energy);
                    break;
                case EnergyQuestTutorialStep.End:
                    TextBackNext.Hide();
                    Analytics.EndEnergyTutorialStep();
                    break;
            }
        }

        public void NextStepEnergy()
        {
            ResetStepValues();
            EnergyQuestTutorialStep _step = (EnergyQuestTutorialStep)(((int)MyPlayer.instance.tutorial.EnergyQuestTutorialStep) + 1);
            SetEnergyStep(_step);
        }

        /// <summary>
        /// Rope quest tutorial with the same guard, text lookup ("#RopeTutorStep") and analytics
        /// pattern, reporting starts up to Progress.
        /// </summary>
        public void SetRopeStep(RopeQuestTutorialStep step)
        {
            if (((int)MyPlayer.instance.tutorial.RopeQuestTutorialStep >= (int)step) && (MyPlayer.instance.tutorial.CanBreakStep == false))
                return;

            MyPlayer.instance.tutorial.RopeQuestTutorialStep = step;
            DescriptionNext.text = Localization.GetText("#RopeTutorStep" + ((int)MyPlayer.instance.tutorial.RopeQuestTutorialStep + 1));
            Description.text = Localization.GetText("#RopeTutorStep" + ((int)MyPlayer.instance.tutorial.RopeQuestTutorialStep + 1));

            if ((int)step >= 0 && (int)step <= (int)RopeQuestTutorialStep.Progress) Analytics.StartRopeTutorialStep((int)step);

            StopAllCoroutines();

            switch (MyPlayer.instance.tutorial.RopeQuestTutorialStep)
            {
                case RopeQuestTutorialStep.Prepare:
                    // Players who already hold 5 or more Leaf skip Prepare at once; with 7 leaves
                    // it advances, with 4 it waits. The advance goes through the scene-level
                    // tutorialController and re-enters SetRopeStep from inside this switch.
                    PlayerItemsTemplate _leafItem = MyPlayer.instance.items.Items.Find(itm => itm.itemInfo.itemName == "Leaf");
                    if (_leafItem != null && _leafItem.itemCount >= 5)
                    {
                        SceneTutorial.instance.tutorialController.NextStepRope();
                    }
                    break;
                case RopeQuestTutorialStep.Progress:
                    // Glows both the craft entry and the inventory button and records a
                    // requirement of one Rope on the tutorial state.
                    GlowEffect(SceneController.instance.CraftButtonTransform, GlowTarget.InventoryMenu);
                    GlowEffect(SceneController.instance.tutorialObject.btnInventory.transform, GlowTarget.InventoryButton);
                    MyPlayer.instance.tutorial.neadItem = new ResourceAddItem("Rope", 1);
                    TextBackNext.Hide();
                    break;
                case RopeQuestTutorialStep.End:
                    TextBackNext.Hide();
                    Analytics.EndRopeTutorialStep();
                    break;
            }
        }

        public void NextStepRope()
        {
            ResetStepValues();
            RopeQuestTutorialStep _step = (RopeQuestTutorialStep)(((int)MyPlayer.instance.tutorial.RopeQuestTutorialStep) + 1);
            SetRopeStep(_step);
        }

        /// <summary>
        /// Undoes the current effects and moves the bonfire quest tutorial to the next enum value.
        /// </summary>
        public void NextStepBonFire()
        {
            ResetStepValues();
            BonfireQuestTutorialStep _step = (BonfireQuestTutorialStep)(((int)MyPlayer.instance.tutorial.BonfireQuestTutorialStep) + 1);
            SetBonfireStep(_step);
        }

        /// <summary>
        /// Bonfire quest tutorial with the same guard, text lookup ("#BonfireTutorStep") and
        /// analytics pattern, reporting starts up to Final.
        /// </summary>
        public void SetBonfireStep(BonfireQuestTutorialStep step)
        {
            if (((int)MyPlayer.instance.tutorial.BonfireQuestTutorialStep >= (int)step) && (MyPlayer.instance.tutorial.CanBreakStep == false))
                return;

            MyPlayer.instance.tutorial.BonfireQuestTutorialStep = step;
            DescriptionNext.text = Localization.GetText("#BonfireTutorStep" + ((int)MyPlayer.instance.tutorial.BonfireQuestTutorialStep + 1));
            Description.text = Localization.GetText("#BonfireTutorStep" + ((int)MyPlayer.instance.tutorial.BonfireQuestTutorialStep + 1));

            if ((int)step >= 0 && (int)step <= (int)BonfireQuestTutorialStep.Final) Analytics.StartBonfireTutorialStep((int)step);

            StopAllCoroutines();

            switch (MyPlayer.instance.tutorial.BonfireQuestTutorialStep)
            {
                case BonfireQuestTutorialStep.Progress:
                    // Records a requirement of one Firecamp and glows the craft entry and
                    // inventory button.
                    MyPlayer.instance.tutorial.neadItem = new ResourceAddItem("Firecamp", 1);
                    GlowEffect(SceneController.instance.CraftButtonTransform, GlowTarget.InventoryMenu);
                    GlowEffect(SceneController.instance.tutorialObject.btnInventory.transform, GlowTarget.InventoryButton);
                    TextBackNext.Hide();
                    break;
                case BonfireQuestTutorialStep.LetsMakeFire:
                    UpdateBack(new Vector2(-250f, 50f), new Vector2(1300, 1300));
                    TextBackNext.Show(new Vector2(0f, -200f), TutorialStage.Bonfire);
                    break;
                case BonfireQuestTutorialStep.CloseInventory:
                    UpdateBack(new Vector2(270, 220), new Vector2(1500f, 1500));
                    UpdateTextPosition(Vector2.zero);
                    TextBackNext.Hide();
                    break;
                case BonfireQuestTutorialStep.BuildMode:
                    UpdateBack(new Vector2(-320, 170f), new Vector2(1500f, 1500));
                    UpdateTextPosition(Vector2.up * -200);
                    TextBackNext.Hide();
                    // Makes the quest menu unresponsive during this step; it is re-enabled by the
                    // next ResetStepValues.
                    _currentPanel = SceneQuest.Instance.MenuQuest.transform;
                    _disabledPanels.Add(_currentPanel);
                    SetPanelEnable(false);
                    break;
                case BonfireQuestTutorialStep.BonfireMenu:
                    UpdateBack(new Vector2(0f, -190f), new Vector2(2500, 1000));
                    UpdateTextPosition(Vector2.zero);
                    DisablePanel(SceneController.instance.tutorialObject.btnInventory.transform);
                    TextBackNext.Hide();
                    break;
                case BonfireQuestTutorialStep.SelectBonfire:
                    DisablePanel(SceneController.instance.tutorialObject.btnInventory.transform);
                    UpdateTextPosition(Vector2.zero);
                    TextBackNext.Hide();
                    break;
                // The main HUD controls and the quest menu stop responding while BuildButton,
                // which is not disabled, shakes, leaving it as the control the player is led to.
                case BonfireQuestTutorialStep.FindPlace:
                    Back.gameObject.SetActive(false);
                    UpdateTextPosition(Vector2.zero);
                    TextBackNext.Hide();
                    DisablePanel(SceneController.instance.tutorialObject.SpecialButton.transform);
                    DisablePanel(SceneController.instance.tutorialObject.BtnAction.transform);
                    DisablePanel(SceneController.instance.tutorialObject.btnInventory.transform);
                    DisablePanel(SceneController.instance.tutorialObject.BtnSettings.transform);
                    DisablePanel(SceneController.instance.tutorialObject.bntbuild.transform);
                    DisablePanel(SceneQuest.Instance.MenuQuest.transform);
                    ShakeEffect(SceneController.instance.tutorialObject.BuildButton.transform);
                    break;
                case BonfireQuestTutorialStep.CloseBuildingMode:
                    UpdateBack(new Vector2(-270, 220), new Vector2(1500f, 1500));
                    UpdateTextPosition(Vector2.up * -200);
                    TextBackNext.Hide();
                    DisablePanel(SceneQuest.Instance.MenuQuest.transform);
                    break;
                case BonfireQuestTutorialStep.Final:
                    TextBack.gameObject.SetActive(false);
                    UpdateBack(Vector2.zero, new Vector2(1500f, 1500));
                    TextBackNext.Show(new Vector2(0f, -200f), TutorialStage.Bonfire);
                    break;
                case BonfireQuestTutorialStep.End:
                    Back.gameObject.SetActive(false);
                    TextBackNext.Hide();
                    Analytics.EndBonfireTutorialStep();
                    break;
            }
        }

        /// <summary>
        /// Hunt quest tutorial with the same guard, text lookup ("#HuntTutorStep") and analytics
        /// pattern, reporting starts up to CloseMenu.
        /// </summary>
        public void SetHuntStep(HuntQuestTutorialStep step)
        {
            if (((int)MyPlayer.instance.tutorial.HuntQuestTutorialStep >= (int)step) && (MyPlayer.instance.tutorial.CanBreakStep == false))
                return;

            MyPlayer.instance.tutorial.HuntQuestTutorialStep = step;
            DescriptionNext.text = Localization.GetText("#HuntTutorStep" + ((int)MyPlayer.instance.tutorial.HuntQuestTutorialStep + 1));
            Description.text = Localization.GetText("#HuntTutorStep" + ((int)MyPlayer.instance.tutorial.HuntQuestTutorialStep + 1));

            if ((int)step >= 0 && (int)step <= (int)HuntQuestTutorialStep.CloseMenu) Analytics.StartHuntTutorialStep((int)step);

            StopAllCoroutines();

            switch (MyPlayer.instance.tutorial.HuntQuestTutorialStep)
            {
                case HuntQuestTutorialStep.Progress:
                    TextBackNext.Hide();
                    // Tracks the nearest animal of type id 1017 every frame with the spear marker.
                    StartCoroutine(SetToTargetAnimal(1017));
                    break;
                case HuntQuestTutorialStep.OpenInventory:
                    UpdateBack(new Vector2(0f, -220), new Vector2(2900, 1500));
                    UpdateTextPosition(new Vector2(0f, 0f));
                    GlowEffect(SceneController.instance.tutorialObject.btnInventory.transform, GlowTarget.InventoryButton);
                    break;
                case HuntQuestTutorialStep.ResourcesInfo:
                    TextBackNext.Show(new Vector2(0f, -250f), TutorialStage.Hunt);
                    TextBack.gameObject.SetActive(false);
                    UpdateBack(new Vector2(-70, 40), new Vector2(2300, 1500));
                    break;
                case HuntQuestTutorialStep.EggsInfo:
                    UpdateBack(new Vector2(-70, 40), new Vector2(2300, 1500));
                    TextBackNext.Show(new Vector2(0f, -250f), TutorialStage.Hunt);
                    break;
                case HuntQuestTutorialStep.CloseMenu:
                    UpdateBack(new Vector2(320f, 240), new Vector2(1500f, 1500));
                    TextBackNext.Hide();
                    UpdateTextPosition(new Vector2(0f, -250));
                    break;
                case HuntQuestTutorialStep.End:
                    Back.gameObject.SetActive(false);
                    TextBack.gameObject.SetActive(false);
                    TextBackNext.Hide();
                    Analytics.EndHuntTutorialStep();
                    break;
            }
        }

        /// <summary>
        /// Undoes the current effects and moves the hunt quest tutorial to the next enum value.
        /// </summary>
        public void NextStepHunt()
        {
            ResetStepValues();
            HuntQuestTutorialStep _step = (HuntQuestTutorialStep)(((int)MyPlayer.instance.tutorial.HuntQuestTutorialStep) + 1);
            SetHuntStep(_step);
        }

        /// <summary>
        /// Dino quest tutorial with the same guard, text lookup ("#DinoTutorStep") and analytics
        /// pattern, reporting starts up to PetInfo.
        /// </summary>
        public void SetDinoStep(DinoQuestTutorialStep step)
        {
            if (((int)MyPlayer.instance.tutorial.DinoQuestTutorialStep >= (int)step) && (MyPlayer.instance.tutorial.CanBreakStep == false))
                return;

            MyPlayer.instance.tutorial.DinoQuestTutorialStep = step;
            DescriptionNext.text = Localization.GetText("#DinoTutorStep" + ((int)MyPlayer.instance.tutorial.DinoQuestTutorialStep + 1));
            Description.text = Localization.GetText("#DinoTutorStep" + ((int)MyPlayer.instance.tutorial.DinoQuestTutorialStep + 1));

            if ((int)step >= 0 && (int)step <= (int)DinoQuestTutorialStep.PetInfo) Analytics.StartDinoTutorialStep((int)step);

            StopAllCoroutines();

            switch (MyPlayer.instance.tutorial.DinoQuestTutorialStep)
            {
                case DinoQuestTutorialStep.OpenDinoMenu:
                    UpdateBack(new Vector2(260, 240), new Vector2(1500f, 1500));
                    UpdateTextPosition(new Vector2(0, -200f));
                    GlowEffect(SceneController.instance.DinoButtonTransform, GlowTarget.InventoryMenu);
                    // After the controller panel is disabled, only the pet call button and the
                    // dino button are re-enabled, so the glowing dino button is what the player
                    // can press.
                    _currentPanel = SceneController.instance.panelController.transform;
                    _disabledPanels.Add(_currentPanel);
                    SetPanelEnable(false);
                    SceneOption.instance.panelPet.panelPetTame.GetButtonCallTransform().GetComponent<Button>().enabled = true;
                    SceneController.instance.DinoButtonTransform.GetComponent<Button>().enabled = true;
                    break;
                case DinoQuestTutorialStep.SelectGalimim:
                    UpdateBack(new Vector2(-150, -50), new Vector2(2500, 1000));
                    HighlightEffect(SceneOption.instance.panelPet.GetDinoTransform("Galimim"), 1.05f, 1f, 0.5f);
                    // The gradient goes on the first child of the Galimim entry, while the pulse
                    // animates the entry itself.
                    GradientEffect(SceneOption.instance.panelPet.GetDinoTransform("Galimim").GetChild(0), 1f, 1f);
                    UpdateTextPosition(new Vector2(0, -250));
                    break;
                case DinoQuestTutorialStep.TameGalimim:
                    UpdateBack(new Vector2(200, -200), new Vector2(2500, 1500));
                    HighlightEffect(SceneOption.instance.panelPet.panelPetTame.GetButtonTameTransform(), 1.1f, 0.5f, 0.4f);
                    GradientEffect(SceneOption.instance.panelPet.panelPetTame.GetButtonTameTransform(), 0.4f, 0.9f);
                    UpdateTextPosition(Vector2.zero);
                    // The whole pet panel is disabled and then only the tame button is re-enabled,
                    // matching the button that pulses and has the gradient.
                    _currentPanel = SceneOption.instance.panelPet.transform;
                    _disabledPanels.Add(_currentPanel);
                    SetPanelEnable(false);
                    SceneOption.instance.panelPet.panelPetTame.GetButtonTameTransform().GetComponent<Button>().enabled = true;
                    break;
                case DinoQuestTutorialStep.CallGalimim:
                    UpdateBack(new Vector2(200f, -200f), new Vector2(2500, 1500));
                    HighlightEffect(SceneOption.instance.panelPet.panelPetTame.GetButtonCallTransform(), 1.1f, 0.4f, 0.4f);
                    GradientEffect(SceneOption.instance.panelPet.panelPetTame.GetButtonCallTransform(), 0.4f, 0.9f);
                    UpdateTextPosition(Vector2.zero);
                    DisablePanel(SceneOption.instance.panelPet.transform);
                    DisablePanel(SceneOption.instance.panelPet.panelPetTame.panelColor.transform);
                    SceneOption.instance.panelPet.panelPetTame.GetButtonCallTransform().GetComponent<Button>().enabled = true;
                    break;
                case DinoQuestTutorialStep.CloseMenu:
                    TextBackNext.Hide();
                    UpdateBack(new Vector2(320f, 240), new Vector2(1500f, 1500));
                    UpdateTextPosition(new Vector2(0, 0));
                    // Disables the controls under the info button and then the info button's own
                    // enabled flag.
                    DisablePanel(SceneOption.instance.panelPet.panelPetTame.InfoButton.transform);
                    SceneOption.instance.panelPet.panelPetTame.InfoButton.enabled = false;
                    break;
                case DinoQuestTutorialStep.MountInfo:
                    TextBack.gameObject.SetActive(false);
                    UpdateBack(new Vector2(300, -200), new Vector2(1500f, 1500));
                    TextBackNext.Show(new Vector2(0f, -250f), TutorialStage.Dino);
                    DisablePanel(SceneController.instance.panelController.transform);
                    SceneOption.instance.panelPet.panelPetTame.GetButtonCallTransform().GetComponent<Button>().enabled = true;
                    break;
                case DinoQuestTutorialStep.MountUp:
                    TextBackNext.Hide();
                    UpdateBack(new Vector2(300, -200), new Vector2(1500f, 1500));
                    UpdateTextPosition(new Vector2(0, 0));
                    DisablePanel(SceneController.instance.panelController.transform);
                    SceneController.instance.tutorialObject.MountButton.GetComponent<Button>().enabled = true;
                    ShakeEffect(SceneController.instance.tutorialObject.MountButton.transform);
                    break;
                case DinoQuestTutorialStep.PetInfo:
                    Hand.gameObject.SetActive(false);
                    UpdateBack(new Vector2(0, 0), new Vector2(1500, 1500));
                    TextBack.gameObject.SetActive(false);
                    // Uses the MessagePanel overload that takes a TutorialStage, passing Dino.
                    MessagePanel.ShowMessage(Localization.GetText("#DinoTutorStep" + ((int)MyPlayer.instance.tutorial.DinoQuestTutorialStep + 1)), TutorialStage.Dino);
                    break;
                case DinoQuestTutorialStep.End:
                    Back.gameObject.SetActive(false);
                    Analytics.EndDinoTutorialStep();
                    break;
            }
        }

        /// <summary>
        /// Records a panel for re-enabling and disables its controls; it does the same as the
        /// three-line pattern used inline in several steps.
        /// </summary>
        public void DisablePanel(Transform panelTransform)
        {
            _currentPanel = panelTransform;
            _disabledPanels.Add(_currentPanel);
            SetPanelEnable(false);
        }

        /// <summary>
        /// Undoes the current effects and moves the dino quest tutorial to the next enum value.
        /// </summary>
        public void NextStepDino()
        {
            ResetStepValues();
            DinoQuestTutorialStep _step = (DinoQuestTutorialStep)(((int)MyPlayer.instance.tutorial.DinoQuestTutorialStep) + 1);
            SetDinoStep(_step);
        }

        /// <summary>
        /// Only activates the gift tutorial object; nothing in this class hides it again.
        /// </summary>
        public void ShowGiftTutorial()
        {
            GiftTutorial.SetActive(true);
        }
    }
}
