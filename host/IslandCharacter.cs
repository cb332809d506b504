// The island's character screen (the option window's Player tab), as UI_Game's scene file holds it.
using Survival.Interface.Game.Player;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
	public static partial class IslandScenes
	{
		// the body's slots beside the stats; a chosen slot lists the bag's items for it, and the empty cell takes its item off
		private static PanelPlayer BuildCharacter(GameObject panelOption)
		{
			var panel = Child<PanelPlayer>(panelOption, "panelPlayer", false);
			var slots = Child(panel.gameObject, "EquipSlots", true, typeof(ToggleGroup));
			// Switching off is allowed so that tapping the chosen slot again can leave no equip
			// slot chosen.
			slots.GetComponent<ToggleGroup>().allowSwitchOff = true;
			// One slot is built per kind in this order, so EquipSlot[i] always belongs to
			// kinds[i], and each is named after it, for example "SlotHead".
			var kinds = new[] { EquipedSlot.Head, EquipedSlot.Body, EquipedSlot.HightLeg, EquipedSlot.BottomLeg, EquipedSlot.RightArm, EquipedSlot.LeftArm, EquipedSlot.Quiver };
			panel.EquipSlot = new PanelPlayerEquipSlotTemplate[kinds.Length];
			for (var i = 0; i < kinds.Length; i++)
			{
				var slot = panel.EquipSlot[i] = Slot<PanelPlayerEquipSlotTemplate>(slots, "Slot" + kinds[i], true, typeof(Toggle));
				slot.slotName = kinds[i];
				// Only the quiver's slot shows a count.
				slot.showCount = kinds[i] == EquipedSlot.Quiver;
				slot._thisToogle.group = slots.GetComponent<ToggleGroup>();
				slot._thisToogle.onValueChanged.AddPersistentListener(slot, "BtnClick");
			}
			panel.panelInfo = Child(panel.gameObject, "panelInfo", true);
			panel.textInfo = Child<Text>(panel.panelInfo, "textInfo");
			panel.panelList = Child(panel.gameObject, "panelList", false);
			var list = Child(panel.panelList, "List", true, typeof(ToggleGroup));
			panel.panelContentRectTransform = (RectTransform)list.transform;
			// The template is built inactive under the panel itself, outside the list, while the
			// empty cell is active inside panelList.
			var template = Slot<PanelPlayerSlotTemplate>(panel.gameObject, "ItemTemplate", false, typeof(Toggle));
			panel.panelTemplateRectTransform = (RectTransform)template.transform;
			panel.emptySlot = Slot<PanelPlayerSlotTemplate>(panel.panelList, "EmptySlot", true, typeof(Toggle));
			// The template and the empty cell join the list's toggle group, and each sends its own
			// BtnClick whenever its toggle changes.
			foreach (var item in new[] { template, panel.emptySlot })
			{
				item._thisToogle.group = list.GetComponent<ToggleGroup>();
				item._thisToogle.onValueChanged.AddPersistentListener(item, "BtnClick");
			}
			return panel;
		}
	}
}
