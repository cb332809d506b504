// The island's settings tab, as UI_Game's scene file holds it.
using Survival.Interface.Game;
using Survival.Interface.Game.Settings;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
	public static partial class IslandScenes
	{
		// the settings tab: its sliders and toggles call their handlers, its buttons Save & Exit, to the bed, the links, the language
		// (a flag per language of the data), and the option window's leaderboard and achievements
		private static PanelSettings BuildSettings(GameObject panelOption)
		{
			var settings = Child<PanelSettings>(panelOption, "panelSettings", false);
			settings.sliderSound = Slider(settings, "sliderSound", "SliderSound");
			settings.sliderMusic = Slider(settings, "sliderMusic", "SliderMusic");
			settings.sliderSensitivity = Slider(settings, "sliderSensitivity", "SliderSensitivity");
			settings.sliderAutoDistance = Slider(settings, "sliderAutoDistance", "SliderAutoDistance");
			settings.toggleFog = Toggle(settings, "toggleFog", "ToggleFog");
			settings.toggleAutoTarget = Toggle(settings, "toggleAutoTarget", "ToggleAutoTarget");
			settings.toggleAutoDistance = Toggle(settings, "toggleAutoDistance", "ToggleAutoDistance");
			settings.panelCloud = Child(settings.gameObject, "panelCloud", false);
			settings.toggleCloud = Toggle(settings, "toggleCloud", "ToggleCloud");
			settings.toggleCloud.transform.SetParent(settings.panelCloud.transform, false);
			settings.dropdownQuality = Child<Dropdown>(settings.gameObject, "dropdownQuality");
			settings.dropdownQuality.onValueChanged.AddPersistentListener(settings, "DropdownQuality");
			settings.langLocaliz = new[] { new Sprite { name = "English" }, new Sprite { name = "Russian" } };
			settings.imglang = Button(settings.gameObject, "BtnLanguage", settings, "SwitchLang").gameObject.AddComponent<Image>();
			Button(settings.gameObject, "BtnSaveAndExit", settings, "SaveAndExit");
			Button(settings.gameObject, "BtnMoveToBed", settings, "MoveToBed");
			Button(settings.gameObject, "BtnVK", settings, "FollowVK");
			Button(settings.gameObject, "BtnFB", settings, "FollowFB");
			Button(settings.gameObject, "BtnLeaderboard", panelOption.GetComponent<PanelOption>(), "BtnShowLeaderboardUI");
			Button(settings.gameObject, "BtnAchievements", panelOption.GetComponent<PanelOption>(), "BtnShowAchivmentUI");
			// the debug build's entry to the admin panel (UI_Other's): it opens only behind the gate
			Button(settings.gameObject, "BtnAdmin", () => SceneOther.instance.panelAdmin.Show());
			return settings;
		}

		private static Slider Slider(MonoBehaviour owner, string name, string method)
		{
			var slider = Child<Slider>(owner.gameObject, name);
			slider.onValueChanged.AddPersistentListener(owner, method);
			return slider;
		}

		private static Toggle Toggle(MonoBehaviour owner, string name, string method)
		{
			var toggle = Child<Toggle>(owner.gameObject, name);
			toggle.onValueChanged.AddPersistentListener(owner, method);
			return toggle;
		}
	}
}
