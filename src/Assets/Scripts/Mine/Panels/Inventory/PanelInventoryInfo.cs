/*
 * Shows the localized name and description of the selected inventory item in two text fields, and
 * clears them. Clear empties the panel only when it is passed the item currently shown, and
 * returns whether it did.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Inventory
{
    public class PanelInventoryInfo : MonoBehaviour
    {
        public Text textName;
        public Text textInfo;

        private PlayerItemsTemplate selectItem;

        public void Show(PlayerItemsTemplate item)
        {
            // A null itemInfo returns early and leaves the previous selection on screen; item
            // itself must not be null.
            if (item.itemInfo == null)
            {
                return;
            }

            selectItem = item;
            string name = selectItem.itemInfo.GetNameLocalization();
            string info = selectItem.GetInfoLocalization();
            textName.text = name;
            textInfo.text = info;
        }

        public bool Clear(PlayerItemsTemplate item)
        {
            if (selectItem != null && selectItem.Equals(item))
            {
                Hide();
                return true;
            }

            return false;
        }

        public void Hide()
        {
            selectItem = null;
            textName.text = string.Empty;
            textInfo.text = string.Empty;
        }
    }
}
