/*
 * Shows the items of one player chest in a scroll box of PlayerChestManager.MAX_SIZE slots.
 * ShowItems reads that chest's list and has the base FillScrollBox lay out the slots. It then
 * fills the first itemCountFill slots with items and empties the rest. Slot components are cached
 * per index in childDict.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Survival.Interface.Game.PlayerChest
{
    public class PanelPlayerChestRight : FillScrollBox
    {
        private List<SavePlayerItems> itemsSelect = new List<SavePlayerItems>();
        private Dictionary<int, PanelPlayerChestRightSlotTemplate> childDict = new Dictionary<int, PanelPlayerChestRightSlotTemplate>();

        public void ShowItems(int id)
        {
            itemsSelect = MyPlayer.instance.playerChest.Get(id).items;
            itemCountFill = itemsSelect.Count;
            itemCountAll = PlayerChestManager.MAX_SIZE;
            FillItems(0);
            SetValueInItems();
        }

        public void HideChild()
        {
            itemsSelect = new List<SavePlayerItems>();
            // GetChildObject adds keys from 0 upward in order, so every index from 0 to Count-1 is
            // present.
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
                PanelPlayerChestRightSlotTemplate child = GetChildObject(i);
                // Unity's bool conversion is false for a missing or destroyed component, so such
                // slots are skipped.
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

        private PanelPlayerChestRightSlotTemplate GetChildObject(int i)
        {
            if (!childDict.ContainsKey(i))
            {
                childDict.Add(i, childObject[i].GetComponent<PanelPlayerChestRightSlotTemplate>());
            }
            return childDict[i];
        }
    }
}
