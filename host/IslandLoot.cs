// The island's storage chest and loot windows, the popups of new items and short messages (UI_Game), and the world's loot box
// and chest prefabs.
using Survival.Building;
using Survival.Interface;
using Survival.Interface.Game;
using Survival.Interface.Game.NewItem;
using Survival.Interface.Game.PlayerChest;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
	public static partial class IslandScenes
	{
		// a box of dropped items (tagged for the auto target and the action button) and a storage chest, placed through PullObjects
		private static void RegisterLootPrefabs()
		{
			var box = Prefab("DropBox", typeof(BoxCollider), typeof(DropboxController));
			box.tag = "DropboxController";
			// a trigger (the player stands on the box), tall enough for the action button's reach: a ray cast down from 10 m
			// above the player, as long as ATTACK_RANGE
			box.GetComponent<BoxCollider>().isTrigger = true;
			box.GetComponent<BoxCollider>().size = new Vector3(1f, 18f, 1f);
			Resources.Register("prefab/Static/DropBox", Filled(box));
			var chest = Prefab("Chest", typeof(BoxCollider), typeof(Animator), typeof(BuildBlock), typeof(PlayerChest));
			chest.tag = "House";
			chest.layer = LayerMask.NameToLayer("Buildings");
			Resources.Register("prefab/Buildings/Chest", Filled(chest));
		}

		// the chest window: the bag's items on the left (a tap puts one in), the chest's on the right (a tap takes one out)
		private static void BuildChest(GameObject scene)
		{
			var chest = Child<PanelPlayerChest>(scene, "PanelPlayerChest", false);
			chest.left = List<PanelPlayerChestLeft, PanelPlayerChestLeftSlotTemplate>(chest.gameObject, "left");
			chest.right = List<PanelPlayerChestRight, PanelPlayerChestRightSlotTemplate>(chest.gameObject, "right");
			Button(chest.gameObject, "BtnClose", chest, "Hide");
		}

		// a list whose cells are cloned from its template; a cell's button sends its BtnClick
		private static TList List<TList, TSlot>(GameObject parent, string name) where TList : FillScrollBox where TSlot : SlotTemplate
		{
			var list = Child<TList>(parent, name);
			list.panelContentRectTransform = (RectTransform)Child(list.gameObject, "Items", true).transform;
			var slot = Slot<TSlot>(list.gameObject, "ItemTemplate", false, typeof(Button));
			list.panelTemplateRectTransform = (RectTransform)slot.transform;
			Wire(slot._thisBtn, slot, "BtnClick");
			return list;
		}

		// the loot window: a grid of the box's items (a toggle marks one to take), take all, take the marked, close
		private static void BuildLoot(GameObject scene)
		{
			var loot = Child<PanelLoot>(scene, "PanelLoot", false);
			loot.grid = Child<GridLayoutGroup>(loot.gameObject, "Content");
			loot.grid.constraintCount = 5;
			loot.Content = (RectTransform)loot.grid.transform;
			var icon = Child(loot.gameObject, "ItemTemplate", false, typeof(Toggle), typeof(LootItemIconTemplate)).GetComponent<LootItemIconTemplate>();
			loot.template = icon.gameObject;
			icon.Durability = Child<Slider>(icon.gameObject, "Durability", false);
			icon.GetComponent<Toggle>().onValueChanged.AddPersistentListener(icon, "OnValueChange");
			Wire(loot.TakeAllButton = Child<Button>(loot.gameObject, "TakeAllButton"), loot, "TakeAll");
			Wire(loot.TakeAllSelect = Child<Button>(loot.gameObject, "TakeAllSelect"), loot, "TakeSelected");
			Button(loot.gameObject, "BtnClose", loot, "ClosePanel");
		}

		// the rows of items and gold that came or went (from the row template), and the short message, awake from the start
		private static void BuildPopups(GameObject scene)
		{
			var newItem = Child<PanelNewItem>(scene, "PanelNewItem");
			newItem.template = Slot<PanelNewItemSlotTemplate>(newItem.gameObject, "RowTemplate", false).gameObject;
			var msg = Child<PanelSystemMsg>(scene, "PanelSystemMsg");
			msg.textMsg = Child<Text>(msg.gameObject, "textMsg");
		}
	}
}
