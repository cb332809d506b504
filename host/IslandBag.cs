// The island's bag and craft tabs, as UI_Game's scene file holds them.
using System.Linq;
using Survival.Interface.Game.Craft;
using Survival.Interface.Game.Inventory;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
	public static partial class IslandScenes
	{
		// the bag: a grid of slots made from the template, five in a row; a slot's toggle selects its item
		private static PanelInventory BuildInventory(GameObject panelOption)
		{
			var inventory = Child<PanelInventory>(panelOption, "panelInventory", false);
			var grid = Child<GridLayoutGroup>(inventory.gameObject, "Items");
			grid.constraintCount = 5;
			inventory.panelContentRectTransform = (RectTransform)grid.transform;
			var slot = Child(inventory.gameObject, "ItemTemplate", false, typeof(Toggle), typeof(PanelInventoySlotTemplate)).GetComponent<PanelInventoySlotTemplate>();
			inventory.panelTemplateRectTransform = (RectTransform)slot.transform;
			slot._thisToogle = slot.GetComponent<Toggle>();
			slot._thisToogle.onValueChanged.AddPersistentListener(slot, "BtnClick");
			// the bag's row of fast slots (drop an item on one, or select it and tap the slot)
			var fast = inventory.panelInventoryFastPanel = Child<PanelInventoryFastPanel>(inventory.gameObject, "FastSlots");
			fast.fastSlots = new PanelInventoryFastSlot[FastSlots];
			for (var i = 0; i < FastSlots; i++)
			{
				var fastSlot = fast.fastSlots[i] = Child(fast.gameObject, "FastSlot" + i, true, typeof(Button), typeof(PanelInventoryFastSlot)).GetComponent<PanelInventoryFastSlot>();
				fastSlot.fastInventory = fast;
				fastSlot.slotId = i;
				Wire(fastSlot.GetComponent<Button>(), fastSlot, "ClickSlot");
			}
			Wire(inventory.btnUse = Child<Button>(inventory.gameObject, "btnUse"), inventory, "ClickBtnUse");
			Wire(inventory.btnDrop = Child<Button>(inventory.gameObject, "btnDrop"), inventory, "ClickBtnDrop");
			Wire(inventory.btnTrash = Child<Button>(inventory.gameObject, "btnTrash"), inventory, "ClickBtnTrash");
			Wire(inventory.btnNextPage = Child<Button>(inventory.gameObject, "btnNextPage"), inventory, "ClickBtnNextPage");
			Wire(inventory.btnPrevPage = Child<Button>(inventory.gameObject, "btnPrevPage"), inventory, "ClickBtnNextPrev");
			return inventory;
		}

		// the craft tab: a toggle per recipe kind, pages of recipes made from the page template
		private static PanelCraft BuildCraft(GameObject panelOption)
		{
			var craft = Child<PanelCraft>(panelOption, "panelCraft", false);
			craft.selectType = RecipeCollection.types[0];
			var kinds = Child(craft.gameObject, "Kinds", true, typeof(ToggleGroup));
			craft.toggleGroup = RecipeCollection.types.Select(kind => Child<Toggle>(kinds, kind)).ToArray();
			foreach (var kind in craft.toggleGroup)
			{
				kind.group = kinds.GetComponent<ToggleGroup>();
				kind.onValueChanged.AddPersistentListener(craft, "ToogleOnValueChanged");
			}
			craft.craftRecipe = Child<PanelCraftRecipe>(craft.gameObject, "Recipes");
			var page = Child<PanelCraftPage>(craft.craftRecipe.gameObject, "PageTemplate", false);
			craft.craftRecipe.panelCraftPageTemplate = (RectTransform)page.transform;
			for (var i = 0; i < 20; i++)
			{
				var recipe = Child(page.gameObject, "Recipe" + i, true, typeof(Toggle), typeof(PanelCraftSlotTemplate)).GetComponent<PanelCraftSlotTemplate>();
				recipe.panelcraft = craft;
				recipe._thisToogle = recipe.GetComponent<Toggle>();
				recipe._thisToogle.onValueChanged.AddPersistentListener(recipe, "BtnClick");
			}
			craft.btnNextPage = Button(craft.gameObject, "btnNextPage", () => craft.BtnPage(1));
			craft.btnPrevPage = Button(craft.gameObject, "btnPrevPage", () => craft.BtnPage(-1));
			return craft;
		}
	}
}
