// The island's bag and craft tabs, as UI_Game's scene file holds them.
using System;
using System.Linq;
using Survival.Interface;
using Survival.Interface.Game.Craft;
using Survival.Interface.Game.Inventory;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
	public static partial class IslandScenes
	{
		// a slot as its prefab holds it: the icon, the count's badge with the count on it (SetCount(false) hides the badge), the
		// durability bar (hidden until an item shows it)
		private static T Slot<T>(GameObject parent, string name, bool active, params Type[] more) where T : SlotTemplate
		{
			var slot = Child(parent, name, active, more.Append(typeof(T)).ToArray()).GetComponent<T>();
			slot.imgIcon = Child<Image>(slot.gameObject, "imgIcon");
			slot.imgCount = Child<Image>(slot.gameObject, "imgCount");
			slot.textCount = Child<Text>(slot.imgCount.gameObject, "textCount");
			slot.sliderDurability = Child<Slider>(slot.gameObject, "sliderDurability", false);
			slot._thisBtn = slot.GetComponent<Button>();
			slot._thisToogle = slot.GetComponent<Toggle>();
			return slot;
		}

		// the bag: a grid of slots made from the template, five in a row; a slot's toggle selects its item
		private static PanelInventory BuildInventory(GameObject panelOption)
		{
			var inventory = Child<PanelInventory>(panelOption, "panelInventory", false);
			var grid = Child(inventory.gameObject, "Items", true, typeof(GridLayoutGroup), typeof(ToggleGroup));
			grid.GetComponent<ToggleGroup>().allowSwitchOff = true;
			grid.GetComponent<GridLayoutGroup>().constraintCount = 5;
			inventory.panelContentRectTransform = (RectTransform)grid.transform;
			var slot = Slot<PanelInventoySlotTemplate>(inventory.gameObject, "ItemTemplate", false, typeof(Toggle));
			inventory.panelTemplateRectTransform = (RectTransform)slot.transform;
			slot._thisToogle.group = grid.GetComponent<ToggleGroup>();
			slot._thisToogle.onValueChanged.AddPersistentListener(slot, "BtnClick");
			// the icon a drag carries
			slot.fakeItem = (RectTransform)Child<Image>(inventory.gameObject, "fakeItem", false).transform;
			// the bag's row of fast slots (drop an item on one, or select it and tap the slot)
			var fast = inventory.panelInventoryFastPanel = Child<PanelInventoryFastPanel>(inventory.gameObject, "FastSlots");
			fast.fastSlots = new PanelInventoryFastSlot[FastSlots];
			for (var i = 0; i < FastSlots; i++)
			{
				var fastSlot = fast.fastSlots[i] = Slot<PanelInventoryFastSlot>(fast.gameObject, "FastSlot" + i, true, typeof(Button));
				fastSlot.fastInventory = fast;
				fastSlot.slotId = i;
				Wire(fastSlot._thisBtn, fastSlot, "ClickSlot");
			}
			Wire(inventory.btnUse = Child<Button>(inventory.gameObject, "btnUse"), inventory, "ClickBtnUse");
			Wire(inventory.btnDrop = Child<Button>(inventory.gameObject, "btnDrop"), inventory, "ClickBtnDrop");
			Wire(inventory.btnTrash = Child<Button>(inventory.gameObject, "btnTrash"), inventory, "ClickBtnTrash");
			Wire(inventory.btnNextPage = Child<Button>(inventory.gameObject, "btnNextPage"), inventory, "ClickBtnNextPage");
			Wire(inventory.btnPrevPage = Child<Button>(inventory.gameObject, "btnPrevPage"), inventory, "ClickBtnNextPrev");
			// the filters: one group, "all" on as the tab opens
			var filters = Child(inventory.gameObject, "Filters", true, typeof(ToggleGroup));
			foreach (var (field, method) in new[] { ("btnAllFilter", "ClickBtnAllFilter"), ("btnWeaponFilter", "ClickBtnWeaponFilter"),
				("btnArmorFilter", "ClickBtnArmorFilter"), ("btnBuildingFilter", "ClickBtnBuildingFilter"), ("btnOtherFilter", "ClickBtnOtherFilter") })
			{
				var filter = Child(filters, field, true, typeof(Toggle), typeof(PanelInventoryFilterToggle)).GetComponent<PanelInventoryFilterToggle>();
				filter.toggle = filter.GetComponent<Toggle>();
				filter.toggle.group = filters.GetComponent<ToggleGroup>();
				filter.toggle.onValueChanged.AddPersistentListener(inventory, method);
				Set(inventory, field, filter);
			}
			inventory.btnAllFilter.byDefaultOn = true;
			// the trash's question
			var delete = inventory.panelDeleteItem = Child<PanelInventortDeleteItem>(inventory.gameObject, "panelDeleteItem", false);
			Button(delete.gameObject, "BtnTrash", delete, "ClickBtnTrash");
			Button(delete.gameObject, "BtnCancel", delete, "Hide");
			// the last page's "new cell", which opens the offer of a cell
			var buyCell = Child<PanelInventortBuyCell>(inventory.gameObject, "panelBuyCell", false);
			inventory.itemAddNew = Button(grid, "itemAddNew", buyCell, "Show").transform;
			Wire(buyCell.buyBtn = Child<Button>(buyCell.gameObject, "BtnBuy"), buyCell, "BtnBuy");
			buyCell.btnAddCoin = Button(buyCell.gameObject, "BtnAddCoin", buyCell, "AddCoin").gameObject;
			Button(buyCell.gameObject, "BtnClose", buyCell, "Hide");
			return inventory;
		}

		// the HUD's fast slots: a tap uses or equips the slot's item
		private static void BuildQuickBar(PanelInventoryFast fast)
		{
			fast.fastInventoryslot = new PanelFastInventorySlot[FastSlots];
			for (var i = 0; i < FastSlots; i++)
			{
				var slot = fast.fastInventoryslot[i] = Slot<PanelFastInventorySlot>(fast.gameObject, "Slot" + i, true, typeof(Button));
				slot.slotId = i;
				Wire(slot._thisBtn, slot, "ClickSlot");
			}
		}

		// the craft tab: a toggle per recipe kind, pages of recipes made from the page template
		private static PanelCraft BuildCraft(GameObject panelOption)
		{
			var craft = Child<PanelCraft>(panelOption, "panelCraft", false);
			craft.selectType = RecipeCollection.types[0];
			var kinds = Child(craft.gameObject, "Kinds", true, typeof(ToggleGroup));
			craft.toggleGroup = RecipeCollection.types.Select(kind => Child<Toggle>(kinds, kind)).ToArray();
			craft.toggleGroup[0].isOn = true;
			foreach (var kind in craft.toggleGroup)
			{
				kind.group = kinds.GetComponent<ToggleGroup>();
				kind.onValueChanged.AddPersistentListener(craft, "ToogleOnValueChanged");
				// the toggle's background, its mark and its icon (the tutorial shakes and glows children 1 and 2)
				foreach (var part in new[] { "Background", "Checkmark", "Icon" })
				{
					Child<Image>(kind.gameObject, part);
				}
			}
			craft.craftRecipe = Child<PanelCraftRecipe>(craft.gameObject, "Recipes");
			var page = Child(craft.craftRecipe.gameObject, "PageTemplate", false, typeof(ToggleGroup), typeof(PanelCraftPage)).GetComponent<PanelCraftPage>();
			craft.craftRecipe.panelCraftPageTemplate = (RectTransform)page.transform;
			for (var i = 0; i < 20; i++)
			{
				var recipe = Slot<PanelCraftSlotTemplate>(page.gameObject, "Recipe" + i, true, typeof(Toggle));
				recipe.panelcraft = craft;
				recipe._thisToogle.group = page.GetComponent<ToggleGroup>();
				recipe._thisToogle.onValueChanged.AddPersistentListener(recipe, "BtnClick");
			}
			craft.btnNextPage = Button(craft.gameObject, "btnNextPage", () => craft.BtnPage(1));
			craft.btnPrevPage = Button(craft.gameObject, "btnPrevPage", () => craft.BtnPage(-1));
			// the offer to buy a missing item for gold
			var buy = craft.craftBuyItem = Child<PanelCraftBuyItem>(craft.gameObject, "panelBuyItem", false);
			buy.btnBuyItem = Button(buy.gameObject, "btnBuyItem", buy, "BuyItem").gameObject;
			buy.btnAddGold = Button(buy.gameObject, "btnAddGold", buy, "AddGold").gameObject;
			buy.textMoreGold = Label(buy.gameObject, "textMoreGold", Localization.GetText("#NotEnoughGold")).gameObject;
			Button(buy.gameObject, "btnClose", buy, "Hide");
			// the chosen recipe's product, and the note when it needs a craft place
			var info = craft.craftRecipeInfo = Child<PanelCraftRecipeInfo>(craft.gameObject, "RecipeInfo");
			info.imgCount = Child<Image>(info.gameObject, "imgCount");
			info.textCount = Child<Text>(info.imgCount.gameObject, "textCount");
			Wire(info.BtnBuy = Child<Button>(info.gameObject, "BtnBuy"), info, "ClickBuyItem");
			info.craftInfo = Child<PanelCraftInfo>(info.gameObject, "craftInfo", false);
			// its ingredients (rows made from the template), how many to make, and the craft button
			var ingredients = craft.craftIngredients = Child<PanelCraftIngredients>(craft.gameObject, "Ingredients");
			ingredients.panelContentRectTransform = (RectTransform)Child(ingredients.gameObject, "List", true).transform;
			var row = Child(ingredients.gameObject, "IngredientTemplate", false, typeof(Button), typeof(PanelCraftIngredientTemplate)).GetComponent<PanelCraftIngredientTemplate>();
			ingredients.panelTemplateRectTransform = (RectTransform)row.transform;
			Wire(row.GetComponent<Button>(), row, "ClickItem");
			Wire(row.BtnBuy = Child<Button>(row.gameObject, "BtnBuy"), row, "ClickBuyItem");
			Wire(craft.CraftButton = ingredients.btnCraft = Child<Button>(ingredients.gameObject, "btnCraft"), ingredients, "BtnCraft");
			ingredients.CraftImage = Child<Image>(ingredients.btnCraft.gameObject, "CraftImage");
			ingredients.CraftButtonAnimationtSprites = Enumerable.Range(0, 4).Select(i => new Sprite { name = "CraftButton" + i }).ToArray();
			Wire(ingredients.btnMultiplyAdd = Child<Button>(ingredients.gameObject, "btnMultiplyAdd"), ingredients, "BtnMultiplyAdd");
			Wire(ingredients.btnMultiplyDec = Child<Button>(ingredients.gameObject, "btnMultiplyDec"), ingredients, "BtnMultiplyDec");
			Wire(ingredients.btnMultiplyMax = Child<Button>(ingredients.gameObject, "btnMultiplyMax"), ingredients, "BtnMultiplyMax");
			return craft;
		}
	}
}
