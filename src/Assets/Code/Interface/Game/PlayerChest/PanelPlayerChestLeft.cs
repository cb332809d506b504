/*
 * Inventory side of the chest screen, built on FillScrollBox: it draws one slot per bag space and
 * fills the first ones with the player's items in list order.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Survival.Interface.Game.PlayerChest
{
    public class PanelPlayerChestLeft : FillScrollBox
    {
        private List<PlayerItemsTemplate> itemsSelect = new List<PlayerItemsTemplate>();
        private Dictionary<int, PanelPlayerChestLeftSlotTemplate> childDict = new Dictionary<int, PanelPlayerChestLeftSlotTemplate>();

        public void ShowItems()
        {
            itemsSelect = MyPlayer.instance.items.Items;
            // Filled count is the number of items and total is the bag size; e.g. a bag size of 20
            // with 7 items sets slots 0 to 6 and hides 7 to 19.
            itemCountFill = itemsSelect.Count;
            itemCountAll = MyPlayer.instance.bag.size;
            FillItems(0);
            SetValueInItems();
        }

        public void HideChild()
        {
            // Drops the item list and clears every cached slot; used when the chest screen closes.
            itemsSelect = new List<PlayerItemsTemplate>();
            for (int i = 0; i < childDict.Keys.Count; i++)
            {
                childDict[i].HideIcon();
            }
        }

        //set templates for item list
        private void SetValueInItems()
        {
            for (int i = 0; i < itemCountAll; i++)
            {
                PanelPlayerChestLeftSlotTemplate child = GetChildObject(i);
                if ((bool)child)
                {
                    if (i < itemCountFill)
                    {
                        child.SetTemplate(itemsSelect[i]);
                    }
                    else
                    {
                        child.HideIcon();
                    }
                }
            }
        }

        /// <summary>
        /// Caches the slot component of FillScrollBox's childObject at index i.
        /// </summary>
        private PanelPlayerChestLeftSlotTemplate GetChildObject(int i)
        {
            if (!childDict.ContainsKey(i))
            {
                childDict.Add(i, childObject[i].GetComponent<PanelPlayerChestLeftSlotTemplate>());
            }
            return childDict[i];
        }
    }
}
