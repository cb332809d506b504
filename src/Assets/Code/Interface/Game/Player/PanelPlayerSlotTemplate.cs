/*
 * One entry in PanelPlayer's item list: SetTemplate enables the toggle, sets it to the item's
 * equipped state and shows durability for single-stack equipment or a count otherwise. BtnClick
 * passes the item to PanelPlayer.SelectItem only when the toggle is on and the list is not being
 * filled; hiding disables and clears the toggle.
 */
using UnityEngine;

namespace Survival.Interface.Game.Player
{
    public class PanelPlayerSlotTemplate : SlotTemplate
    {
        public PanelPlayer panelPlayer;
        private PlayerItemsTemplate myItem;

        public void SetTemplate(PlayerItemsTemplate item)
        {
            if (item == null || item.itemInfo == null)
            {
                HideIcon();
                return;
            }
            myItem = item;

            SetToogleInteractable(true);
            _thisToogle.isOn = myItem.isEquipped;
            SetSprite(myItem.itemInfo.GetIcon());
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
            //select item
            if (_thisToogle.isOn && panelPlayer != null && !panelPlayer.isFilling)
            {
                panelPlayer.SelectItem(myItem);
            }
        }

        /// <summary>
        /// Returns null once the entry is hidden.
        /// </summary>
        public PlayerItemsTemplate GetItem()
        {
            return myItem;
        }

        public override void HideIcon()
        {
            base.HideIcon();
            SetToogleInteractable(false);
            _thisToogle.isOn = false;
            myItem = null;
        }
    }
}
