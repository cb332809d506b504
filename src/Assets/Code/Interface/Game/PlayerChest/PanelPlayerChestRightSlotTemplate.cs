/*
 * One slot of the chest list: SetTemplate shows an item's icon with its durability or count,
 * BtnClick sends the shown item to PanelPlayerChest.ToInventory, and HideIcon empties the slot.
 */
using UnityEngine;

namespace Survival.Interface.Game.PlayerChest
{
    public class PanelPlayerChestRightSlotTemplate : SlotTemplate
    {
        public PanelPlayerChest panelPlayerChest;
        private SavePlayerItems myItem;

        public void SetTemplate(SavePlayerItems item)
        {
            if (item == null || item.itemInfo == null)
            {
                HideIcon();
                return;
            }
            myItem = item;

            SetBtnInteractable(true);
            SetSprite(myItem.itemInfo.GetIcon());
            // Only equipment with max_stack 1 shows durability, such as a single sword; stackable
            // items show their count.
            if (myItem.itemInfo.is_for_equip && myItem.itemInfo.max_stack == 1)
            {
                SetDurability(myItem.itemDurability, myItem.itemInfo.durability);
            }
            else
            {
                SetCount(myItem.itemCount);
            }
        }

        public void BtnClick()
        {
            if (panelPlayerChest != null && myItem != null)
            {
                panelPlayerChest.ToInventory(myItem);
            }
        }

        public override void HideIcon()
        {
            base.HideIcon();
            SetBtnInteractable(false);
            // With no item left, a later BtnClick on this slot does nothing.
            myItem = null;
        }
    }
}
