/*
 * Inventory grid cell that shows one item and lets the player drag it. SetTemplate fills the cell
 * from an item, or empties it through HideIcon when given null. Toggle clicks select or unselect
 * the item on PanelInventory. Dragging marks the panel as dragging, selects the item and moves a
 * shared fakeItem image under the pointer while the real icon fades. End of drag and OnDisable
 * both hide fakeItem and restore the icon colour.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

namespace Survival.Interface.Game.Inventory
{
    public class PanelInventoySlotTemplate : SlotTemplate, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public PanelInventory panelInventory;
        public int itemObjectId;
        public PlayerItemsTemplate myItem;
        public RectTransform fakeItem;

        public void SetTemplate(PlayerItemsTemplate item)
        {
            if (item == null)
            {
                HideIcon();
                return;
            }
            myItem = item;
            itemObjectId = myItem.itemObjectId;
            SetToogleInteractable(true);
            SetSprite(myItem.itemInfo.GetIcon());
            // Only equippable items that cannot stack (max_stack 1) show a durability bar; every
            // other item shows its count.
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
            if (panelInventory != null && myItem != null)
            {
                // Mirrors the Toggle's new state onto the panel's selection, so turning it off
                // unselects the same item.
                if (_thisToogle.isOn)
                {
                    panelInventory.SelectItem(myItem);
                }
                else
                {
                    panelInventory.UnSelectItem(myItem);
                }
            }
        }

        public PlayerItemsTemplate GetItem()
        {
            return myItem;
        }

        public override void HideIcon()
        {
            itemObjectId = 0;
            base.HideIcon();
            SetToogleInteractable(false);
            myItem = null;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (panelInventory != null && myItem != null)
            {
                fakeItem.position = eventData.position;
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (panelInventory != null && myItem != null)
            {
                // When tutorialQuest is false, only the item whose itemId equals
                // tutorial.SelectItemId can start a drag; any other item returns here.
                if (!MyPlayer.instance.tutorial.tutorialQuest)
                {
                    if (myItem.itemInfo.itemId != MyPlayer.instance.tutorial.SelectItemId)
                    {
                        return;
                    }
                }

                // The Toggle is turned on together with SelectItem so the cell looks selected for
                // the whole drag.
                gameObject.GetComponent<Toggle>().isOn = true;
                panelInventory.IsDraggingItem = true;
                panelInventory.SelectItem(myItem);
                fakeItem.gameObject.SetActive(true);
                // Moving fakeItem to the last sibling draws it above the other cells.
                fakeItem.SetAsLastSibling();
                fakeItem.GetComponent<Image>().sprite = myItem.itemInfo.GetIcon();

                imgIcon.color = Color.white;
                // SetUpdate(true) runs the fade on unscaled time, so it still plays while
                // Time.timeScale is 0; the alpha reaches 0.5 over 1 second.
                imgIcon.DOFade(0.5f, 1f).SetEase(Ease.OutExpo).SetUpdate(true).Play();
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (panelInventory != null && myItem != null)
            {
                panelInventory.IsDraggingItem = false;
                fakeItem.gameObject.SetActive(false);
                imgIcon.DOKill();
                imgIcon.color = Color.white;
            }

            // This reset runs even when the item or panel is missing, so a drag that ends after
            // the cell was emptied still hides fakeItem.
            fakeItem.gameObject.SetActive(false);
            imgIcon.color = Color.white;
        }

        private void OnDisable()
        {
            // Killing the tween first stops it from overwriting the restored white colour after
            // the cell is disabled.
            imgIcon.DOKill();
            imgIcon.color = Color.white;
            fakeItem.gameObject.SetActive(false);
        }
    }
}
