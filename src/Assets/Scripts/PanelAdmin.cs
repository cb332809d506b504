/*
 * Debug-only admin panel that reads game state into UI controls and writes control changes back to
 * the player, balance, sky, weather, ads flags and saved teleport points. Show fills the
 * dropdowns, activates the panel and its backdrop, then UpdateAll copies current values into every
 * toggle, slider and field; the public button and OnValueChanged methods are the write side.
 * Outside debug builds Start destroys the panel and Show does nothing. Dropdown values are used
 * directly as list indices, so each dropdown must stay in the order it was filled.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class PanelAdmin : MonoBehaviour
{
	public GameObject Back;

	[Header("Items")]
	public Dropdown itemDropDown;
	public InputField itemInputField;
	[Header("Skills")]
	public static bool InfinitySkill = false;
	public Toggle ToggleInfinitySkill;
	public Toggle ToggleSkillFireboll;
	public Toggle ToggleSkillHeal;
	public Toggle ToggleSkillSpeed;
	[Header("Stats")]
	public static bool InfinityStat = false;
	public Toggle ToggleInfinityStat;
	public Slider sliderHP;
	public Slider sliderFood;
	public Slider sliderEnergy;

	[Header("Set gold")]
	public InputField goldInputField;
	public InputField eggInputField;

	[Header("Bag size")]
	public InputField bagSizeInputField;

	[Header("Time")]
	public InputField timeInputField;

	[Header("Weather")]
	public Toggle ToggleUseCustomWeather;
	public Toggle ToggleRainNow;
	public Dropdown weatherDropDown;
	public Dropdown cloudDropDown;

	[Header("Console")]
	public Toggle ToggleUseConsole;
	[Header("MemoryLoad")]
	public Toggle ToggleMemoryLoad;

	[Header("FPS")]
	public Toggle ToggleUseFPS;

	[Header("Pets")]
	public Dropdown petDropDown;

	/// <summary>
	/// Guards so the item and pet dropdowns are built once per panel instance; the position
	/// dropdown is rebuilt on every Show.
	/// </summary>
	bool FillItemDropDownIsinit = false;
	bool FillPetDropDownIsinit = false;

	[Header("Teleport")]
	const string ARRAY_NAME = "AdminPlayerPosition";
	public Text textPosition;
	public Dropdown positionDropDown;
	/// <summary>
	/// Fixed teleport targets that fill the first entries of the position dropdown; saved points
	/// follow them.
	/// </summary>
	public Transform[] points;

	[Header("NoAds")]
	public Toggle ToggleNoAds;
	public Toggle ToggleNoAdsAB;

	#region Panel
	public void Show()
	{
		if (BuildSettings.isDebug)
		{
			FillItemDropDown();
			FillPetDropDown();
			FillPositionDropDown();
			Back.SetActive(true);
			gameObject.SetActive(true);
			// Runs after filling so the controls show current values. In Unity, assigning a
			// different isOn or slider value raises the control's change event, so any handlers
			// wired to these controls also run here.
			UpdateAll();
		}
	}

	public void Hide()
	{
		Back.SetActive(false);
		gameObject.SetActive(false);
	}

	void Start()
	{
		if (!BuildSettings.isDebug)
		{
			// Removes the panel entirely outside debug builds, matching the guard in Show.
			Destroy(gameObject);
		}
	}

	void UpdateAll()
	{
		UpdateToggleSkill();
		UpdateSliderStat();
		UpdateGold();
		UpdateBag();
		UpdateTime();
		UpdateToggleUseCustomWeather();
		UpdateToggleRainNow();
		UpdateToggleConsole();
		UpdateToggleFPS();
		UpdateToggleNoAds();
		UpdateToggleNoAdsAB();
		UpdateToggleInfinitySkill();
		UpdateToggleInfinityStat();
	}
	#endregion

	#region Items

	/// <summary>
	/// Options are added in the same order as the item list, which lets later code use
	/// itemDropDown.value as an index into that list.
	/// </summary>
	void FillItemDropDown()
	{
		if (FillItemDropDownIsinit)
		{
			return;
		}
		FillItemDropDownIsinit = true;
		itemDropDown.ClearOptions();
		foreach (var item in ParseObjects.instance.items.Items)
		{
			Dropdown.OptionData option = new Dropdown.OptionData();
			option.text = item.GetNameLocalization();
			option.image = item.GetIcon();
			itemDropDown.options.Add(option);
		}
		itemDropDown.value = 0;
		itemDropDown.RefreshShownValue();
	}

	/// <summary>
	/// Prefills the count with the selected item's max stack, e.g. an item with max_stack 20 puts
	/// "20" in the field.
	/// </summary>
	public void ItemDropDownOnValueChanged()
	{
		int max_stack = ParseObjects.instance.items.Items[itemDropDown.value].max_stack;
		itemInputField.text = max_stack.ToString();
	}

	public void BtnAddItem()
	{
		string itemName = ParseObjects.instance.items.Items[itemDropDown.value].itemName;
		// int.Parse throws on empty or non-numeric text, ending the handler before any item is
		// added.
		int count = int.Parse(itemInputField.text);
		MyPlayer.instance.AddItem(PlayerItemsColection.ItemFoSave(itemName, count));
		PlayerItemsTemplate item = MyPlayer.instance.items.GetItemWithName(itemName);
		// Auto-equips only equippable items whose slot is currently empty, so equipment already
		// worn is not swapped out.
		if (item != null && item.itemInfo.is_for_equip && !MyPlayer.instance.items.GetItemInSlotEqiped(item.itemInfo.slot))
		{
			MyPlayer.instance.EquipItem(item, true);
		}
	}

	public void BtnDropAll()
	{
		MyPlayer.instance.DropAll();
	}

	public void BtnRemoveAll()
	{
		MyPlayer.instance.DeleteItems();
	}

	#endregion

	#region Skills

	void UpdateToggleSkill()
	{
		ToggleSkillFireboll.isOn = MyPlayer.instance.skills.GetSkillActive(SkillsEnum.Fireboll);
		ToggleSkillHeal.isOn = MyPlayer.instance.skills.GetSkillActive(SkillsEnum.Heal);
		ToggleSkillSpeed.isOn = MyPlayer.instance.skills.GetSkillActive(SkillsEnum.Speed);
	}

	void UpdateToggleInfinitySkill()
	{
		ToggleInfinitySkill.isOn = InfinitySkill;
	}

	public void ToggleInfinitySkillOnValueChanged()
	{
		InfinitySkill = ToggleInfinitySkill.isOn;
	}

	public void ToggleSkillFirebollOnValueChanged()
	{
		MyPlayer.instance.skills.SetSkillActive(SkillsEnum.Fireboll, ToggleSkillFireboll.isOn);
		// The skill event is raised after every change, whether the skill was switched on or off.
		WorldEvents.NewSkill(SkillsEnum.Fireboll);
	}

	public void ToggleSkillHealOnValueChanged()
	{
		MyPlayer.instance.skills.SetSkillActive(SkillsEnum.Heal, ToggleSkillHeal.isOn);
		WorldEvents.NewSkill(SkillsEnum.Heal);
	}

	public void ToggleSkillSpeedOnValueChanged()
	{
		MyPlayer.instance.skills.SetSkillActive(SkillsEnum.Speed, ToggleSkillSpeed.isOn);
		WorldEvents.NewSkill(SkillsEnum.Speed);
	}

	/// <summary>
	/// For each of the three skills, sets the skill's time to that skill's cooldown value read from
	/// the same skills object.
	/// </summary>
	public void ResetSkillCD()
	{
		float cd = 0;
		SkillsEnum skillType = SkillsEnum.Fireboll;
		cd = MyPlayer.instance.skills.GetSkillCoolDown(skillType);
		MyPlayer.instance.skills.SetSkillTime(skillType, cd);

		skillType = SkillsEnum.Heal;
		cd = MyPlayer.instance.skills.GetSkillCoolDown(skillType);
		MyPlayer.instance.skills.SetSkillTime(skillType, cd);

		skillType = SkillsEnum.Speed;
		cd = MyPlayer.instance.skills.GetSkillCoolDown(skillType);
		MyPlayer.instance.skills.SetSkillTime(skillType, cd);
	}
	#endregion

	#region Stat
	void UpdateSliderStat()
	{
		// Sliders work in fractions of the maximum: HP 50 of MAX_HP 200 gives 0.25.
		float fraction = MyPlayer.instance.stats.GetStatValue(StatEnum.HP) / MyPlayer.instance.stats.GetStatValue(StatEnum.MAX_HP);
		sliderHP.value = fraction;
		fraction = MyPlayer.instance.stats.GetStatValue(StatEnum.FOOD) / MyPlayer.instance.stats.GetStatValue(StatEnum.MAX_FOOD);
		sliderFood.value = fraction;
		// The energy slider shows pet HP and is only updated when a pet is present (id not 0).
		if (MyPlayer.instance.pet.id != 0)
		{
			fraction = MyPlayer.instance.pet.HP / MyPlayer.instance.pet.MAX_HP;
			sliderEnergy.value = fraction;
		}
	}

	void UpdateToggleInfinityStat()
	{
		ToggleInfinityStat.isOn = InfinityStat;
	}

	public void ToggleInfinityStatOnValueChanged()
	{
		InfinityStat = ToggleInfinityStat.isOn;
	}

	public void SliderHPOnValueChanged()
	{
		// Inverse of the display mapping: slider 0.25 with MAX_HP 200 sets HP to 50; AddHP is then
		// called with zero.
		float hp = sliderHP.value * MyPlayer.instance.stats.GetStatValue(StatEnum.MAX_HP);
		MyPlayer.instance.stats.SetStatValue(StatEnum.HP, hp);
		MyPlayer.instance.AddHP(0);
	}

	public void SliderFoodOnValueChanged()
	{
		float food = sliderFood.value * MyPlayer.instance.stats.GetStatValue(StatEnum.MAX_FOOD);
		MyPlayer.instance.stats.SetStatValue(StatEnum.FOOD, food);
		MyPlayer.instance.AddFood(0);
	}

	public void SliderEnergyOnValueChanged()
	{
		// With no pet the slider change is ignored, matching the read side in UpdateSliderStat.
		if (MyPlayer.instance.pet.id != 0)
		{
			float hp = sliderEnergy.value * MyPlayer.instance.pet.MAX_HP;
			MyPlayer.instance.pet.HP = hp;
			MyPlayer.instance.pet.AddHP(0);
		}
	}
	#endregion

	#region Golds

	void UpdateGold()
	{
		goldInputField.text = Balance.golds.ToString();
		eggInputField.text = Balance.crystalEgg.ToString();
	}

	public void BtnSetGold()
	{
		// Throws on non-numeric text, leaving the balance unchanged.
		int gold = int.Parse(goldInputField.text);
		Balance.golds = gold;
	}

	public void BtnSetEgg()
	{
		int egg = int.Parse(eggInputField.text);
		Balance.crystalEgg = egg;
	}
	#endregion

	#region Bag
	void UpdateBag()
	{
		bagSizeInputField.text = MyPlayer.instance.bag.size.ToString();
	}

	public void BtnBagSize()
	{
		int size = int.Parse(bagSizeInputField.text);
		MyPlayer.instance.bag.size = size;
	}
	#endregion

	#region Time

	void UpdateTime()
	{
		timeInputField.text = TOD_Sky.Instance.Cycle.Hour.ToString();
	}

	public void BtnSetTime()
	{
		string time = timeInputField.text;
		// Accepts either decimal separator: "13,5" becomes "13.5" and parses as 13.5 regardless of
		// the device culture.
		time = time.Replace(",", ".");
		float hour = float.Parse(time, System.Globalization.CultureInfo.InvariantCulture);
		TOD_Sky.Instance.Cycle.Hour = hour;
	}
	#endregion

	#region Weather

	void UpdateToggleUseCustomWeather()
	{
		ToggleUseCustomWeather.isOn = SceneIsland.instance.weatherUpdater.use;
	}

	void UpdateToggleRainNow()
	{
		ToggleRainNow.isOn = SceneIsland.instance.weatherUpdater.isRainNow;
	}

	public void ToggleUseCustomWeatherOnValueChanged()
	{
		SceneIsland.instance.weatherUpdater.use = ToggleUseCustomWeather.isOn;
		// When custom weather is turned on, the current rain toggle and both dropdown selections
		// are pushed so the updater matches what the panel shows.
		if (SceneIsland.instance.weatherUpdater.use)
		{
			ToggleRainNowOnValueChanged();
			WeatherDropDownOnValueChanged();
			CloudDropDownOnValueChanged();
		}
	}

	public void ToggleRainNowOnValueChanged()
	{
		SceneIsland.instance.weatherUpdater.isRainNow = ToggleRainNow.isOn;
	}

	public void WeatherDropDownOnValueChanged()
	{
		// The dropdown index selects from TOD_Weather.weathers, so options must be listed in that
		// array's order.
		SceneIsland.instance.weatherUpdater.Weather = TOD_Weather.weathers[weatherDropDown.value].Weather;
	}

	public void CloudDropDownOnValueChanged()
	{
		// Offset by one: option 0 maps to the TOD_CloudType value 1, option 1 to 2, and so on.
		SceneIsland.instance.weatherUpdater.Clouds = (TOD_CloudType)(cloudDropDown.value + 1);
	}

	#endregion

	#region Console

	void UpdateToggleConsole()
	{
		ToggleUseConsole.isOn = SceneIsland.instance.consoleObj.activeSelf;
	}

	public void ToggleConsoleOnValueChanged()
	{
		SceneIsland.instance.consoleObj.SetActive(ToggleUseConsole.isOn);
	}

	#endregion

	#region FPS
	void UpdateToggleFPS()
	{
		ToggleUseFPS.isOn = SceneIsland.instance.fpsObj.activeSelf;
	}

	public void ToggleFPSOnValueChanged()
	{
		SceneIsland.instance.fpsObj.SetActive(ToggleUseFPS.isOn);
	}
	#endregion

	#region Pets

	void FillPetDropDown()
	{
		if (FillPetDropDownIsinit)
		{
			return;
		}
		FillPetDropDownIsinit = true;
		petDropDown.ClearOptions();
		foreach (var npc in ParseObjects.instance.npcs.GetTame())
		{
			Dropdown.OptionData option = new Dropdown.OptionData();
			option.text = npc.GetNameLocalization();
			option.image = npc.GetIcon();
			petDropDown.options.Add(option);
		}
		petDropDown.value = 0;
		petDropDown.RefreshShownValue();
	}

	public void BtnAddPet()
	{
		// Uses the same GetTame() order as the dropdown fill, so the dropdown value indexes it
		// directly.
		NPCTemplate npc = ParseObjects.instance.npcs.GetTame()[petDropDown.value];
		if (npc == null)
		{
			return;
		}
		Vector3 point = UserControlPerson.instance.transform.position;
		Quaternion rot = UserControlPerson.instance.transform.rotation;
		// A dead pet is resurrected first; either way it is then bought and called with the normal
		// color.
		if (MyPlayer.instance.petCollection.isDie(npc.name))
		{
			MyPlayer.instance.petCollection.Resurrect(npc);
		}
		MyPlayer.instance.petCollection.BuyPet(npc, NPCColorEnum.NORMAL);
		MyPlayer.instance.petCollection.CallPet(npc.name, NPCColorEnum.NORMAL);
	}
	#endregion

	#region Position
	/// <summary>
	/// Not guarded by a flag: rebuilt on each Show and after adding or deleting a point, so changes
	/// appear at once. Also refreshes the current-position label.
	/// </summary>
	void FillPositionDropDown()
	{
		textPosition.text = UserControlPerson.instance.transform.position.ToString();

		positionDropDown.ClearOptions();
		foreach (var point in points)
		{
			Dropdown.OptionData option = new Dropdown.OptionData();
			option.text = point.position.ToString();
			positionDropDown.options.Add(option);
		}

		// Saved points are appended after the fixed ones, which is the layout the delete and
		// teleport handlers rely on.
		Vector3[] savedPoints = PlayerPrefsX.GetVector3Array(ARRAY_NAME);
		var list = new System.Collections.Generic.List<Vector3>(savedPoints);
		foreach (var point in list)
		{
			Dropdown.OptionData option = new Dropdown.OptionData();
			option.text = point.ToString();
			positionDropDown.options.Add(option);
		}

		positionDropDown.value = 0;
		positionDropDown.RefreshShownValue();
	}

	public void BtnAddPosition()
	{
		Vector3[] savedPoints = PlayerPrefsX.GetVector3Array(ARRAY_NAME);
		var list = new System.Collections.Generic.List<Vector3>(savedPoints);
		// Stores the player's current position by rewriting the whole saved array with the new
		// point at the end.
		list.Add(UserControlPerson.instance.transform.position);
		PlayerPrefsX.SetVector3Array(ARRAY_NAME, list.ToArray());
		FillPositionDropDown();
	}

	public void BtnDeletePosition()
	{
		int index = positionDropDown.value;
		// Only saved points can be deleted: with 3 fixed points, value 4 removes saved entry 1,
		// while values 0 to 2 only refresh the list.
		if (index >= points.Length)
		{
			index -= points.Length;
			Vector3[] savedPoints = PlayerPrefsX.GetVector3Array(ARRAY_NAME);
			var list = new System.Collections.Generic.List<Vector3>(savedPoints);
			list.RemoveAt(index);
			PlayerPrefsX.SetVector3Array(ARRAY_NAME, list.ToArray());
		}
		FillPositionDropDown();
	}

	public void BtnTeleportPosition()
	{
		int index = positionDropDown.value;
		// Starting value is the current position; both branches replace it.
		Vector3 pos = UserControlPerson.instance.position;
		if (index < points.Length)
		{
			pos = points[index].transform.position;
		}
		else
		{
			// Same offset as deletion: value 4 with 3 fixed points reads saved entry 1.
			index -= points.Length;

			Vector3[] savedPoints = PlayerPrefsX.GetVector3Array(ARRAY_NAME);
			pos = savedPoints[index];
		}
		UserControlPerson.instance.position = pos;
		// Raised after the move so listeners see the new position.
		WorldEvents.PlayerTP();
	}
	#endregion

	#region NoAds
	void UpdateToggleNoAds()
	{
		ToggleNoAds.isOn = Balance.noAds;
	}

	public void ToggleNoAdsOnValueChanged()
	{
		Balance.noAds = ToggleNoAds.isOn;
		// Raises the end-of-purchase event after the flag changes.
		WorldEvents.BuyItemEnd();
	}

	void UpdateToggleNoAdsAB()
	{
		ToggleNoAdsAB.isOn = Balance.noAdsTestAB;
	}

	public void ToggleNoAdsABOnValueChanged()
	{
		Balance.noAdsTestAB = ToggleNoAdsAB.isOn;
		WorldEvents.BuyItemEnd();
	}
	#endregion

	#region Push
	public void GenerateTestPush()
	{
		// Fixed test title and text, each with one extra character appended, scheduled with a
		// delay of 10.
		int delay = 10;
		string title = "Test Title";
		string text = "Test message";
		title += Regex.Unescape("❤");
		text += Regex.Unescape("😊");
		PushController.ScheduleLocalNotification(4, title, text, delay);
	}

	public void GenerateTestEvent()
	{
		Analytics.TestEvent();
	}
	#endregion

	#region MemoryLoad
	public void ToggleMemoryLoadOnValueChanged()
	{
		// The loop in LoadMemory reads the toggle each frame, so turning it off ends the loop on
		// its next check.
		if (ToggleMemoryLoad.isOn)
		{
			StartCoroutine(LoadMemory());
		}
		else
		{
			StopCoroutine(LoadMemory());
		}
	}

	/// <summary>
	/// Keeps every created texture referenced, so their memory is not released while this panel
	/// exists.
	/// </summary>
	List<Texture> textureToLoad = new List<Texture>();
	IEnumerator LoadMemory()
	{
		while (ToggleMemoryLoad.isOn)
		{
			// Adds one 1024x1024 texture per frame until the toggle goes off.
			textureToLoad.Add(new Texture2D(1024, 1024));
			yield return new WaitForEndOfFrame();
		}
	}
	#endregion
}
