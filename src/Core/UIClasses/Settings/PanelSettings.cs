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

        private bool dropdownQualityInit;
        public Dropdown dropdownQuality;
        public Image imglang;
        public Sprite[] langLocaliz;

        private bool toggleNotClick;

        public void Init()
        {
            UpdateAll();
        }

        private void OnEnable()
        {
            UpdateAll();
        }

        private void OnDisable()
        {
            Resources.UnloadUnusedAssets();
        }

        private void Start()
        {
            Events.instance.AddListener<EventSetLang>(UpdateLang);
            DropdownQualityUpdateLang();
        }

        private void OnDestroy()
        {
            Events.instance.RemoveListener<EventSetLang>(UpdateLang);
        }

        private void UpdateLang(EventSetLang res)
        {
            DropdownQualityUpdateLang();
        }

        private void DropdownQualityUpdateLang()
        {
            var _lable = QualitySettings.names;
            dropdownQuality.ClearOptions();
            foreach (var _lvl in _lable)
            {
                var _text = Localization.GetText("#Quality" + _lvl);
                var data = new Dropdown.OptionData(_text);
                dropdownQuality.options.Add(data);
            }
            dropdownQualityInit = true;
            DropdownQualityUpdate();
        }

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

        public void SliderSensitivity()
        {
            var range = MyGameManager.MaxCameraSesitivity - MyGameManager.MinCameraSesitivity;
            var res = (int)(range * sliderSensitivity.value);
            res += MyGameManager.MinCameraSesitivity;
            MyGameManager.cameraSesitivity = res;
            WorldEvents.SetCameraSesitivity(MyGameManager.cameraSesitivity);
        }

        public void SliderSensitivityUpdate()
        {
            float res = MyGameManager.cameraSesitivity - MyGameManager.MinCameraSesitivity;
            res /= MyGameManager.MaxCameraSesitivity - MyGameManager.MinCameraSesitivity;
            if (sliderSensitivity.value != res)
                sliderSensitivity.value = res;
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

        public void ToggleCloud()
        {
            if (toggleNotClick)
                return;
            var _fileName = SaveController.GetCloudFileName(SaveController.CurrentSlot);
            if (_fileName == string.Empty)
                SaveController.SelectSlotToSave(SelectSlotToLoad);
            else
            {
                SaveController.SetCloudFileName(SaveController.CurrentSlot, string.Empty);
                ToggleCloudUpdae();
            }
        }

        public void ToggleCloudUpdae()
        {
            if (BuildSettings.Market == TargetMarket.GOOGLE)
            {
                panelCloud.SetActive(true);
                var _fileName = SaveController.GetCloudFileName(SaveController.CurrentSlot);
                toggleNotClick = true;
                toggleCloud.isOn = (_fileName != string.Empty);
                toggleNotClick = false;
            }
            else
                panelCloud.SetActive(false);
        }

        private void SelectSlotToLoad(string fileName)
        {
            if (fileName == null)
                fileName = string.Empty;
            SaveController.SetCloudFileName(SaveController.CurrentSlot, fileName);
            ToggleCloudUpdae();
        }

        public void ToggleAutoTarget()
        {
            MyGameManager.autoTarget = toggleAutoTarget.isOn;
        }

        public void ToggleAutoTargetUpdate()
        {
            if (toggleAutoTarget.isOn != MyGameManager.autoTarget)
                toggleAutoTarget.isOn = MyGameManager.autoTarget;
        }

        public void ToggleAutoDistance()
        {
            MyGameManager.autoDistance = !toggleAutoDistance.isOn;
            ToggleAutoDistanceUpdate();
        }

        public void ToggleAutoDistanceUpdate()
        {
            var res = !MyGameManager.autoDistance;
            if (toggleAutoDistance.isOn != res)
                toggleAutoDistance.isOn = res;
            sliderAutoDistance.interactable = res;
        }

        public void SliderAutoDistance()
        {
            var range = MyGameManager.MaxCameraDistance - MyGameManager.MinCameraDistance;
            var res = (int)(range * sliderAutoDistance.value);
            res += MyGameManager.MinCameraDistance;
            SceneIsland.instance.averageFPS.SetCameraDistance(res);
        }

        public void SliderAutoDistanceUpdate()
        {
            float res = MyGameManager.cameraDistance - MyGameManager.MinCameraDistance;
            res /= MyGameManager.MaxCameraDistance - MyGameManager.MinCameraDistance;
            if (sliderAutoDistance.value != res)
                sliderAutoDistance.value = res;
        }

        public void DropdownQuality()
        {
            MyGameManager.qualityLevel = dropdownQuality.value;
            UpdateAll();
        }

        public void DropdownQualityUpdate()
        {
            int _level = QualitySettings.GetQualityLevel();
            if (_level != MyGameManager.qualityLevel)
                QualitySettings.SetQualityLevel(MyGameManager.qualityLevel);
            if (dropdownQualityInit)
            {
                if (dropdownQuality.value != MyGameManager.qualityLevel)
                    dropdownQuality.value = MyGameManager.qualityLevel;
                dropdownQuality.captionText.text = dropdownQuality.options[dropdownQuality.value].text;
            }
        }

        public void SwitchLang()
        {
            int index = FindLangWithName(imglang.sprite.name);
            index = (index + 1) % langLocaliz.Length;
            NewsLocalization.Clear();
            DinoBase.Clear();
            Localization.instance.SetLanguage(langLocaliz[index].name, true);
            SwitchLangUpdate();
        }

        public void SwitchLangUpdate()
        {
            int index = FindLangWithName(Localization.instance.Lang.ToString());
            if (index >= 0)
                imglang.sprite = langLocaliz[index];
        }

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
            SceneLoader.NextScene = "Menu";
            SceneManager.LoadScene("SceneLoader");
        }
    }
}
