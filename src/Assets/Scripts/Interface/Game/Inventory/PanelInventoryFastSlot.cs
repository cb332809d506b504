/*
 * Fast slot inside the inventory panel that takes an item by click or by having a dragged
 * inventory item dropped onto it. Both routes go through the owning fast panel's ClickSlot with
 * this slot's id, which assigns the inventory's current selection. While a drag hovers over the
 * slot, the equipped marker is reused as a hover highlight.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Survival.Interface.Game.Inventory
{
    public class PanelInventoryFastSlot : PanelInventoryFastSlotTemplate, IDropHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public PanelInventoryFastPanel fastInventory;
        public override void ClickSlot()
        {
            if (fastInventory)
            {
                fastInventory.ClickSlot(slotId);
            }
        }

        public void OnDrop(PointerEventData eventData)
        {
            if (fastInventory.panelInventory.IsDraggingItem && eventData.pointerDrag != null)
            {
                ClickSlot();
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (fastInventory.panelInventory.IsDraggingItem)
            {
                IsEqiped.SetActive(true);
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (fastInventory.panelInventory.IsDraggingItem)
            {
                IsEqiped.SetActive(false);
            }
        }
    }
}
