/*
 * Confirmation panel for trashing an item. Show stores the item and displays its icon and count;
 * the trash button plays the delete sound, asks the player to delete the stored item, then closes
 * the panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Inventory
{
    public class PanelInventortDeleteItem : MonoBehaviour
    {
        public Image imgIcon;
        public Text textCount;
        private PlayerItemsTemplate selectItem;

        public void Show(PlayerItemsTemplate selectItem)
        {
            gameObject.SetActive(true);
            this.selectItem = selectItem;
            imgIcon.sprite = selectItem.itemInfo.GetIcon();
            textCount.text = selectItem.itemCount.ToString();
        }
        public void Hide()
        {
            gameObject.SetActive(false);
        }
        public void ClickBtnTrash()
        {
            PlayerSound.DeleteItems();
            MyPlayer.instance.DeleteItem(selectItem);
            Hide();
        }

    }
}
