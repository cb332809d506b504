/*
 * Keeps the game settings stored as statics on MyGameManager in step with this panel's sliders,
 * toggles and quality dropdown. Each control has a pair of methods: a handler (SliderMusic,
 * ToggleFog, …) copies the control's value into MyGameManager and calls the matching ...Update
 * method. That method writes the stored value back to the control only if it differs, then applies
 * it to the engine (audio volume, RenderSettings.fog, QualitySettings, camera sensitivity).
 * UpdateAll runs every Update method on Init, on each enable and after a quality change. The rest
 * of the panel binds the current save slot to a cloud file, cycles the language, and saves before
 * loading the menu scene.
 */
using System;
using DG.Tweening;
using Survival.Obritra;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Survival.Interface.Game.Settings
{
    public class PanelSettings : MonoBehaviour
    {
        public Slider sliderSound;
        public Slider sliderMusic;
        public Slider sliderSensitivity;
        public Toggle toggleFog;
        public Toggle toggleAutoTarget;
        public Toggle toggleCloud;
        public GameObject panelCloud;
        public Toggle toggleAutoDistance;
        public Slider sliderAutoDistance;

        /// <summary>
        /// Set once DropdownQualityUpdateLang has built the options. OnEnable's UpdateAll runs
        /// before Start fills the dropdown, so DropdownQualityUpdate must skip the dropdown until
        /// then; indexing options on an empty list would throw.
        /// </summary>
        private bool dropdownQualityInit;
        public Dropdown dropdownQuality;
        public Image imglang;
        public Sprite[] langLocaliz;

        /// <summary>
        /// Raised while ToggleCloudUpdae changes toggleCloud.isOn from code. If ToggleCloud is
        /// invoked by that change, it returns at once instead of treating it as a user click.
        /// </summary>
        private bool toggleNotClick;

        public void Init()
        {
            UpdateAll();
        }

        private void OnEnable()
        {
            UpdateAll();
        }

        /// <summary>
        /// Frees assets that nothing references any more once the panel is hidden.
        /// </summary>
        private void OnDisable()
        {
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// The listener added here is removed in OnDestroy, so language events stop reaching the
        /// panel once it is destroyed.
        /// </summary>
        private void Start()
        {
            Events.instance.AddListener<EventSetLang>(UpdateLang);
            DropdownQualityUpdateLang();
        }

        private void OnDestroy()
        {
            Events.instance.RemoveListener<EventSetLang>(UpdateLang);
        }

        private void UpdateLang(EventSetLang arg)
        {
            DropdownQualityUpdateLang();
        }

        /// <summary>
        /// Rebuilds one option per quality level, in QualitySettings.names order, so an option's
        /// index equals its quality level index. Captions are localized with the key "#Quality"
        /// plus the level name; a level named "Low" uses "#QualityLow".
        /// </summary>
        private void DropdownQualityUpdateLang()
        {
            var qualityNames = QualitySettings.names;
            dropdownQuality.ClearOptions();
            foreach (var qualityName in qualityNames)
            {
                var text = Localization.GetText("#Quality" + qualityName);
                var option = new Dropdown.OptionData(text);
                dropdownQuality.options.Add(option);
            }
            dropdownQualityInit = true;
            DropdownQualityUpdate();
        }

        /// <summary>
        /// Each Update method writes its control only when the value differs, so this can run
        /// repeatedly without changing anything that is already in step.
        /// </summary>
        public void UpdateAll()
        {
            SliderMusicUpdate();
            SliderSoundUpdate();
            ToggleCloudUpdae();
            ToggleFogUpdae();
            ToggleAutoTargetUpdate();
            ToggleAutoDistanceUpdate();
            SliderAutoDistanceUpdate();
            SliderSensitivityUpdate();
            DropdownQualityUpdate();
            SwitchLangUpdate();
        }

        /// <summary>
        /// Music slider handler: stores the slider value, then lets SliderMusicUpdate apply it to
        /// MyMusic. SliderSound follows the same pattern with MySound.
        /// </summary>
        public void SliderMusic()
        {
            MyGameManager.musicVolume = sliderMusic.value;
            SliderMusicUpdate();
        }

        public void SliderMusicUpdate()
        {
            if (sliderMusic.value != MyGameManager.musicVolume)
                sliderMusic.value = MyGameManager.musicVolume;
            MyMusic.volume = MyGameManager.musicVolume;
        }

        public void SliderSound()
        {
            MyGameManager.soundVolume = sliderSound.value;
            SliderSoundUpdate();
        }

        public void SliderSoundUpdate()
        {
            if (sliderSound.value != MyGameManager.soundVolume)
                sliderSound.value = MyGameManager.soundVolume;
            MySound.volume = MyGameManager.soundVolume;
        }

        /// <summary>
        /// Maps the 0..1 slider value onto the integer sensitivity range, truncating toward zero.
        /// With Min 10, Max 110 and slider 0.5: range 100, (int)50 = 50, plus 10 gives 60.
        /// </summary>
        public void SliderSensitivity()
        {
            var range = MyGameManager.MaxCameraSesitivity - MyGameManager.MinCameraSesitivity;
            var sensitivity = (int)(range * sliderSensitivity.value);
            sensitivity += MyGameManager.MinCameraSesitivity;
            MyGameManager.cameraSesitivity = sensitivity;
            WorldEvents.SetCameraSesitivity(MyGameManager.cameraSesitivity);
        }

        /// <summary>
        /// Inverse of SliderSensitivity, done in float. Stored 60 with Min 10 and Max 110 gives
        /// (60-10)/100 = 0.5. The forward mapping truncates, so a round trip can shift the slider
        /// slightly.
        /// </summary>
        public void SliderSensitivityUpdate()
        {
            float sliderValue = MyGameManager.cameraSesitivity - MyGameManager.MinCameraSesitivity;
            sliderValue /= MyGameManager.MaxCameraSesitivity - MyGameManager.MinCameraSesitivity;
            if (sliderSensitivity.value != sliderValue)
                sliderSensitivity.value = sliderValue;
            WorldEvents.SetCameraSesitivity(MyGameManager.cameraSesitivity);
        }

        public void ToggleFog()
        {
            MyGameManager.fog = toggleFog.isOn;
            ToggleFogUpdae();
        }

        public void ToggleFogUpdae()
        {
            if (toggleFog.isOn != MyGameManager.fog)
                toggleFog.isOn = MyGameManager.fog;
            RenderSettings.fog = MyGameManager.fog;
        }

        /// <summary>
        /// Flips the cloud binding of the current slot whatever the toggle now shows. With no cloud
        /// file name, the user is asked to pick a slot and SelectSlotToSaveCallBack receives the
        /// answer. Otherwise the name is cleared and the toggle is refreshed to off.
        /// </summary>
        public void ToggleCloud()
        {
            if (toggleNotClick)
                return;
            var fileName = SaveController.GetCloudFileName(SaveController.CurrentSlot);
            if (fileName == string.Empty)
                SaveController.SelectSlotToSave(SelectSlotToSaveCallBack);
            else
            {
                SaveController.SetCloudFileName(SaveController.CurrentSlot, string.Empty);
                ToggleCloudUpdae();
            }
        }

        public void ToggleCloudUpdae()
        {
            // The cloud controls are shown only when BuildSettings.Market is TargetMarket.GOOGLE;
            // every other market hides panelCloud.
            if (BuildSettings.Market == TargetMarket.GOOGLE)
            {
                panelCloud.SetActive(true);
                var fileName = SaveController.GetCloudFileName(SaveController.CurrentSlot);
                toggleNotClick = true;
                toggleCloud.isOn = (fileName != string.Empty);
                toggleNotClick = false;
            }
            else
                panelCloud.SetActive(false);
        }

        /// <summary>
        /// A null result is treated like an empty name, so the slot stays unbound and
        /// ToggleCloudUpdae turns the toggle back off.
        /// </summary>
        private void SelectSlotToSaveCallBack(string fileName)
        {
            if (fileName == null)
                fileName = string.Empty;
            SaveController.SetCloudFileName(SaveController.CurrentSlot, fileName);
            ToggleCloudUpdae();
        }

        /// <summary>
        /// Only stores the flag; no engine setting is applied here.
        /// </summary>
        public void ToggleAutoTarget()
        {
            MyGameManager.autoTarget = toggleAutoTarget.isOn;
        }

        public void ToggleAutoTargetUpdate()
        {
            if (toggleAutoTarget.isOn != MyGameManager.autoTarget)
                toggleAutoTarget.isOn = MyGameManager.autoTarget;
        }

        /// <summary>
        /// The toggle means manual distance, so autoDistance is stored as its negation: toggle on
        /// gives autoDistance false.
        /// </summary>
        public void ToggleAutoDistance()
        {
            MyGameManager.autoDistance = !toggleAutoDistance.isOn;
            ToggleAutoDistanceUpdate();
        }

        public void ToggleAutoDistanceUpdate()
        {
            var manualDistance = !MyGameManager.autoDistance;
            if (toggleAutoDistance.isOn != manualDistance)
                toggleAutoDistance.isOn = manualDistance;
            // The distance slider can be moved only in manual mode.
            sliderAutoDistance.interactable = manualDistance;
        }

        /// <summary>
        /// Uses the same 0..1 to integer mapping as SliderSensitivity, but passes the distance to
        /// SetCameraDistance and does not write MyGameManager.cameraDistance itself;
        /// SliderAutoDistanceUpdate reads that field back.
        /// </summary>
        public void SliderAutoDistance()
        {
            var range = MyGameManager.MaxCameraDistance - MyGameManager.MinCameraDistance;
            var distance = (int)(range * sliderAutoDistance.value);
            distance += MyGameManager.MinCameraDistance;
            SceneIsland.instance.averageFPS.SetCameraDistance(distance);
        }

        public void SliderAutoDistanceUpdate()
        {
            float sliderValue = MyGameManager.cameraDistance - MyGameManager.MinCameraDistance;
            sliderValue /= MyGameManager.MaxCameraDistance - MyGameManager.MinCameraDistance;
            if (sliderAutoDistance.value != sliderValue)
                sliderAutoDistance.value = sliderValue;
        }

        /// <summary>
        /// The option index is used directly as the quality level, which holds because the options
        /// were built in QualitySettings.names order. UpdateAll then applies the level and
        /// refreshes every other control.
        /// </summary>
        public void DropdownQuality()
        {
            MyGameManager.qualityLevel = dropdownQuality.value;
            UpdateAll();
        }

        /// <summary>
        /// SetQualityLevel is called only when the engine's level differs from the stored one.
        /// </summary>
        public void DropdownQualityUpdate()
        {
            int level = QualitySettings.GetQualityLevel();
            if (level != MyGameManager.qualityLevel)
                QualitySettings.SetQualityLevel(MyGameManager.qualityLevel);
            if (dropdownQualityInit)
            {
                if (dropdownQuality.value != MyGameManager.qualityLevel)
                    dropdownQuality.value = MyGameManager.qualityLevel;
                // The caption is written from the selected option directly. This keeps it current
                // when value did not change, for example after the options were rebuilt with text
                // in a new language.
                dropdownQuality.captionText.text = dropdownQuality.options[dropdownQuality.value].text;
            }
        }

        /// <summary>
        /// Advances cyclically through langLocaliz by the name of the shown sprite. With 3 sprites
        /// and current index 2, (2+1)%3 = 0. An unmatched name gives -1, which becomes 0, the first
        /// language. Sprite names must match the language names that SetLanguage accepts.
        /// </summary>
        public void SwitchLang()
        {
            int index = FindLangWithName(imglang.sprite.name);
            index = (index + 1) % langLocaliz.Length;
            NewsLocalization.Clear();
            DinoBase.Clear();
            Localization.instance.SetLanguage(langLocaliz[index].name, true);
            SwitchLangUpdate();
        }

        /// <summary>
        /// Leaves the current sprite in place when no sprite name matches the active language.
        /// </summary>
        public void SwitchLangUpdate()
        {
            int index = FindLangWithName(Localization.instance.Lang.ToString());
            if (index >= 0)
                imglang.sprite = langLocaliz[index];
        }

        /// <summary>
        /// Returns the first index whose sprite name compares equal under the culture-sensitive
        /// string CompareTo, or -1.
        /// </summary>
        private int FindLangWithName(string langName)
        {
            for(int i = 0; i < langLocaliz.Length; i++)
                if (langLocaliz[i].name.CompareTo(langName) == 0)
                    return i;
            return -1;
        }

        public void FollowVK()
        {
            MyOpenURL.OpenUrlVKontakte();
        }

        public void FollowFB()
        {
            MyOpenURL.OpenUrlFacebook();
        }

        public void MoveToBed()
        {
            SceneIsland.instance.saveManager.SetPlayerOnBedPosition();
        }

        /// <summary>
        /// Starts the save with AfterSave as its callback and records an exit action with the
        /// player's x/z and network UTC time. The scene change waits until AfterSave runs.
        /// </summary>
        public void SaveAndExit()
        {
            MyAppodeal.showInterstitial("Save_And_Exit");
            SceneIsland.instance.saveManager.SaveGame(AfterSave, false);
            SceneQuest.Instance.MenuQuest.gameObject.SetActive(false);
            AtomicActionChecker.AddAction(new AtomicExit
            {
                Position = new Coordinate
                {
                    X = SceneIsland.instance.player.position.x,
                    Z = SceneIsland.instance.player.position.z
                },

                Time = MyNetworkTime.Instance.GetTimeUTC()
            });
        }

        private void AfterSave()
        {
            SceneOption.instance.panelOption.Close();
            SceneTutorial.instance.tutorialController.gameObject.SetActive(false);
            // NextScene has to be set before the loader scene starts, so the loader knows to
            // continue to "Menu".
            SceneLoader.NextScene = "Menu";
            SceneManager.LoadScene("SceneLoader");
        }
    }
}
