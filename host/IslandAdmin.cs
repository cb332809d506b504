// The debug build's admin panel and its quest admin, as UI_Other's scene file holds them; both stay shut unless
// BuildSettings.isDebug (PanelAdmin.Start destroys the panel otherwise, and the quest admin opens only from it).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
	public static partial class IslandScenes
	{
		// every control wired to its handler: items, skills, stats, gold and eggs, bag, hour, weather, console and FPS, pets,
		// teleport points, no-ads, a test push and a test event; Quests opens the quest admin
		internal static PanelAdmin BuildAdmin(GameObject root)
		{
			var back = Child(root, "AdminBack", false);
			var admin = Child<PanelAdmin>(root, "PanelAdmin");
			admin.Back = back;
			var panel = admin.gameObject;
			admin.itemDropDown = Dropdown(admin, "itemDropDown", "ItemDropDownOnValueChanged");
			admin.itemInputField = Child<InputField>(panel, "itemInputField");
			admin.ToggleInfinitySkill = Toggle(admin, "ToggleInfinitySkill", "ToggleInfinitySkillOnValueChanged");
			admin.ToggleSkillFireboll = Toggle(admin, "ToggleSkillFireboll", "ToggleSkillFirebollOnValueChanged");
			admin.ToggleSkillHeal = Toggle(admin, "ToggleSkillHeal", "ToggleSkillHealOnValueChanged");
			admin.ToggleSkillSpeed = Toggle(admin, "ToggleSkillSpeed", "ToggleSkillSpeedOnValueChanged");
			admin.ToggleInfinityStat = Toggle(admin, "ToggleInfinityStat", "ToggleInfinityStatOnValueChanged");
			admin.sliderHP = Slider(admin, "sliderHP", "SliderHPOnValueChanged");
			admin.sliderFood = Slider(admin, "sliderFood", "SliderFoodOnValueChanged");
			admin.sliderEnergy = Slider(admin, "sliderEnergy", "SliderEnergyOnValueChanged");
			admin.goldInputField = Child<InputField>(panel, "goldInputField");
			admin.eggInputField = Child<InputField>(panel, "eggInputField");
			admin.bagSizeInputField = Child<InputField>(panel, "bagSizeInputField");
			admin.timeInputField = Child<InputField>(panel, "timeInputField");
			admin.ToggleUseCustomWeather = Toggle(admin, "ToggleUseCustomWeather", "ToggleUseCustomWeatherOnValueChanged");
			admin.ToggleRainNow = Toggle(admin, "ToggleRainNow", "ToggleRainNowOnValueChanged");
			admin.weatherDropDown = Dropdown(admin, "weatherDropDown", "WeatherDropDownOnValueChanged");
			admin.weatherDropDown.options = TOD_Weather.weathers.Select(state => new Dropdown.OptionData(state.Weather.ToString())).ToList();
			admin.cloudDropDown = Dropdown(admin, "cloudDropDown", "CloudDropDownOnValueChanged");
			admin.cloudDropDown.options = Enum.GetNames(typeof(TOD_CloudType)).Skip(1).Select(cloud => new Dropdown.OptionData(cloud)).ToList();
			admin.ToggleUseConsole = Toggle(admin, "ToggleUseConsole", "ToggleConsoleOnValueChanged");
			admin.ToggleMemoryLoad = Toggle(admin, "ToggleMemoryLoad", "ToggleMemoryLoadOnValueChanged");
			admin.ToggleUseFPS = Toggle(admin, "ToggleUseFPS", "ToggleFPSOnValueChanged");
			admin.petDropDown = Child<Dropdown>(panel, "petDropDown");
			admin.textPosition = Child<Text>(panel, "textPosition");
			admin.positionDropDown = Child<Dropdown>(panel, "positionDropDown");
			admin.points = new Transform[0];
			admin.ToggleNoAds = Toggle(admin, "ToggleNoAds", "ToggleNoAdsOnValueChanged");
			admin.ToggleNoAdsAB = Toggle(admin, "ToggleNoAdsAB", "ToggleNoAdsABOnValueChanged");
			foreach (var method in new[] { "BtnAddItem", "BtnDropAll", "BtnRemoveAll", "ResetSkillCD", "BtnSetGold", "BtnSetEgg", "BtnBagSize",
				"BtnSetTime", "BtnAddPet", "BtnAddPosition", "BtnDeletePosition", "BtnTeleportPosition", "GenerateTestPush", "GenerateTestEvent" })
			{
				Button(panel, method, admin, method);
			}
			Button(panel, "CloseAdmin", admin, "Hide");
			Button(panel, "Quests", BuildQuestAdmin(root), "Show");
			return admin;
		}

		// the quest admin: a page (a container prefab) per 29 quests of a group, a row prefab per quest with its completed toggle
		private static PanelQuestAdmin BuildQuestAdmin(GameObject root)
		{
			var quests = Child<PanelQuestAdmin>(root, "PanelQuestAdmin", false);
			var row = Prefab("AdminQuestRow", typeof(RectTransform), typeof(PanelAdminQuestPrefab));
			var prefab = row.GetComponent<PanelAdminQuestPrefab>();
			prefab.QuestNameText = Part(row, "QuestNameText", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
			prefab.QuestToggle = Part(row, "QuestToggle", typeof(RectTransform), typeof(Toggle)).GetComponent<Toggle>();
			quests.QuestAdminPrefab = prefab;
			quests.QuestContainerPrefab = Prefab("AdminQuestPage", typeof(RectTransform), typeof(Survival.Obritra.AdminQuestContainer));
			quests.PagesContainer = Child(quests.gameObject, "Pages", true).transform;
			quests.PageNumText = Child<Text>(quests.gameObject, "PageNum");
			quests.PrevButton = Button(quests.gameObject, "PrevPage", quests, "PrevBtnClick");
			quests.NextButton = Button(quests.gameObject, "NextPage", quests, "NextBtnClick");
			Button(quests.gameObject, "CloseQuestAdmin", quests, "Hide");
			return quests;
		}

		private static Dropdown Dropdown(MonoBehaviour owner, string name, string method)
		{
			var dropdown = Child<Dropdown>(owner.gameObject, name);
			dropdown.onValueChanged.AddPersistentListener(owner, method);
			return dropdown;
		}
	}
}
