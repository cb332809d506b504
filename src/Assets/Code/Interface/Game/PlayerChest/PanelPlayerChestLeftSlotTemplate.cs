/*
 * One inventory slot on the chest screen: SetTemplate enables its button and shows the icon,
 * durability or count, and an equipped marker, while a click sends the item to
 * PanelPlayerChest.ToChest.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.PlayerChest
{
    public class PanelPlayerChestLeftSlotTemplate : SlotTemplate
    {
        public PanelPlayerChest panelPlayerChest;
        private PlayerItemsTemplate myItem;

        public void SetTemplate(PlayerItemsTemplate item)
        {
            if (item == null || item.itemInfo == null)
            {
                HideIcon();
                return;
            }
            myItem = item;

            SetBtnInteractable(true);
            SetSprite(myItem.itemInfo.GetIcon());
            if (myItem.itemInfo.is_for_equip && myItem.itemInfo.max_stack == 1)
            {
                SetDurability(myItem.itemDurability, myItem.itemInfo.durability);
            }
            else
            {
                SetCount(myItem.itemCount);
            }

            SetIsEqiped(myItem.isEquipped);
        }

        public void BtnClick()
        {
            // Clicks on an empty slot do nothing because myItem is null after HideIcon.
            if (panelPlayerChest != null && myItem != null)
            {
                panelPlayerChest.ToChest(myItem);
            }
        }

        /// <summary>
        /// Disables the button so a hidden slot cannot be clicked.
        /// </summary>
        public override void HideIcon()
        {
            base.HideIcon();
            SetBtnInteractable(false);
            imgIcon.sprite = null;
            myItem = null;
        }
    }
}
