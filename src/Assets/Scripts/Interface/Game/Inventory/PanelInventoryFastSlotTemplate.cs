/*
 * Base for fast-bar slots. It binds one player item to a slot id, writes that item's object id
 * into the player's fastItems array, and shows its icon, durability or count, and an equipped
 * marker. While an item is bound, the slot listens for count, durability, delete and equip events
 * and refreshes only when an event names its item. HideIcon reverses all of this.
 */
using UnityEngine;

namespace Survival.Interface.Game.Inventory
{
    public class PanelInventoryFastSlotTemplate : SlotTemplate
    {
        public int slotId;
        public PlayerItemsTemplate itemTemplate;

        /// <summary>
        /// A null item, or one without info, leaves the slot unchanged. Listeners added here are
        /// removed in HideIcon.
        /// </summary>
        public void SetItem(PlayerItemsTemplate itemTemplate)
        {
            if (itemTemplate == null || itemTemplate.itemInfo == null) return;
            this.itemTemplate = itemTemplate;
            MyPlayer.instance.fastItems[slotId] = itemTemplate.itemObjectId;
            SetSprite(itemTemplate.itemInfo.GetIcon());
            UpdateValue();
            SetBtnInteractable(true);
            SetToogleInteractable(true);
            UpdateIsEqiped();
            Events.instance.AddListener<EventItemUpdateCount>(ActionItemUpdateCount);
            Events.instance.AddListener<EventItemUpdateDurability>(ActionItemUpdateDurability);
            Events.instance.AddListener<EventItemDelete>(ActionItemDelete);
            Events.instance.AddListener<EventItemEqip>(ActionItemEqip);
        }

        public void UpdateValue()
        {
            // Single-stack equippable items show current durability against the item's maximum;
            // everything else shows a stack count.
            if (itemTemplate.itemInfo.is_for_equip && itemTemplate.itemInfo.max_stack == 1)
            {
                SetDurability(itemTemplate.itemDurability, itemTemplate.itemInfo.durability);
            }
            else
            {
                SetCount(itemTemplate.itemCount);
            }
        }

        public override void HideIcon()
        {
            base.HideIcon();
            SetToogleInteractable(false);
            itemTemplate = null;
            // Zeroing the fastItems entry makes Load treat this slot as empty.
            MyPlayer.instance.fastItems[slotId] = 0;
            Events.instance.RemoveListener<EventItemUpdateCount>(ActionItemUpdateCount);
            Events.instance.RemoveListener<EventItemUpdateDurability>(ActionItemUpdateDurability);
            Events.instance.RemoveListener<EventItemDelete>(ActionItemDelete);
            Events.instance.RemoveListener<EventItemEqip>(ActionItemEqip);
        }
        /// <summary>
        /// Empty here; subclasses decide what a click on the slot does.
        /// </summary>
        public virtual void ClickSlot() { }

        private void UpdateIsEqiped()
        {
            SetIsEqiped(itemTemplate != null && itemTemplate.isEquipped);
        }
        private void ActionItemUpdateCount(EventItemUpdateCount arg)
        {
            // Events fire for every item, so each handler checks the object id and ignores other
            // items.
            if (itemTemplate != null && itemTemplate.itemObjectId == arg.item.itemObjectId)
            {
                UpdateValue();
            }
        }
        private void ActionItemUpdateDurability(EventItemUpdateDurability arg)
        {
            if (itemTemplate != null && itemTemplate.itemObjectId == arg.item.itemObjectId)
            {
                UpdateValue();
            }
        }
        private void ActionItemDelete(EventItemDelete arg)
        {
            if (itemTemplate != null && itemTemplate.itemObjectId == arg.item.itemObjectId)
            {
                // A deleted item clears the slot, which also unsubscribes it from all four events.
                HideIcon();
            }
        }
        private void ActionItemEqip(EventItemEqip arg)
        {
            if (itemTemplate != null && itemTemplate.itemObjectId == arg.item.itemObjectId)
            {
                UpdateIsEqiped();
            }
        }
    }
}
