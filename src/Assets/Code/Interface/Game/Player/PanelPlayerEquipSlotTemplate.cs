/*
 * One equipment slot on PanelPlayer: SetTemplate shows the item's icon with either its total
 * inventory count (when showCount is set) or its durability, and hides the slot for a null item or
 * one without itemInfo. BtnClick opens this slot's item list when its toggle is on and closes it
 * otherwise.
 */
using UnityEngine;

namespace Survival.Interface.Game.Player
{
    public class PanelPlayerEquipSlotTemplate : SlotTemplate
    {
        public GameObject backImage;
        public PanelPlayer panelPlayer;
        public EquipedSlot slotName;
        public bool showCount;
        private PlayerItemsTemplate myItem;

        public void SetTemplate(PlayerItemsTemplate item)
        {
            if (item == null || item.itemInfo == null)
            {
                HideIcon();
                return;
            }
            myItem = item;

            backImage.SetActive(true);
            SetSprite(myItem.itemInfo.GetIcon());
            if (showCount)
            {
                SetCount(MyPlayer.instance.items.GetItemCountByTemplateId(myItem.itemInfo.itemName));
            }
            else
            {
                SetDurability(myItem.itemDurability, myItem.itemInfo.durability);
            }
        }

        public void BtnClick()
        {
            if (_thisToogle.isOn && panelPlayer != null)
            {
                panelPlayer.SelectSlot(this);
            }
            else
            {
                panelPlayer.SelectSlot(null);
            }
        }

        /// <summary>
        /// Also drops the stored item so the slot reads as empty.
        /// </summary>
        public override void HideIcon()
        {
            base.HideIcon();
            backImage.SetActive(false);
            myItem = null;
        }
    }
}
