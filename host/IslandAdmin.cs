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
			foreach (var (field, method) in new[] { ("itemDropDown", "ItemDropDownOnValueChanged"), ("weatherDropDown", "WeatherDropDownOnValueChanged"),
				("cloudDropDown", "CloudDropDownOnValueChanged"), ("petDropDown", null), ("positionDropDown", null) })
			{
				var dropdown = Child<Dropdown>(panel, field);
				if (method != null)
				{
					dropdown.onValueChanged.AddPersistentListener(admin, method);
				}
				Set(admin, field, dropdown);
			}
			admin.weatherDropDown.options = TOD_Weather.weathers.Select(state => new Dropdown.OptionData(state.Weather.ToString())).ToList();
			admin.cloudDropDown.options = Enum.GetNames(typeof(TOD_CloudType)).Skip(1).Select(cloud => new Dropdown.OptionData(cloud)).ToList();
			foreach (var field in new[] { "ToggleInfinitySkill", "ToggleSkillFireboll", "ToggleSkillHeal", "ToggleSkillSpeed", "ToggleInfinityStat",
				"ToggleUseCustomWeather", "ToggleRainNow", "ToggleMemoryLoad", "ToggleNoAds", "ToggleNoAdsAB" })
			{
				Set(admin, field, Toggle(admin, field, field + "OnValueChanged"));
			}
			admin.ToggleUseConsole = Toggle(admin, "ToggleUseConsole", "ToggleConsoleOnValueChanged");
			admin.ToggleUseFPS = Toggle(admin, "ToggleUseFPS", "ToggleFPSOnValueChanged");
			foreach (var field in new[] { "sliderHP", "sliderFood", "sliderEnergy" })
			{
				Set(admin, field, Slider(admin, field, "S" + field.Substring(1) + "OnValueChanged"));
			}
			foreach (var field in new[] { "itemInputField", "goldInputField", "eggInputField", "bagSizeInputField", "timeInputField" })
			{
				Set(admin, field, Child<InputField>(panel, field));
			}
			admin.textPosition = Child<Text>(panel, "textPosition");
			admin.points = new Transform[0];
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
	}
}
