/*
 * Equipment screen built on FillScrollBox: a row of equip slots plus either an item list for the
 * chosen slot or a stats summary. Picking an equip slot calls SelectSlot, which fills the list
 * with items that fit that slot; picking a list item calls SelectItem, which equips or unequips it
 * through MyPlayer and redraws the equip slots. isFilling is raised while the list is written so
 * list entries ignore clicks during that time. Leaving the screen drops the selection, hides icons
 * and unloads unused assets.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Survival.Interface.Game.Player
{
    public class PanelPlayer : FillScrollBox
    {
        public GameObject panelList;
        public GameObject panelInfo;
        public Text textInfo;

        public PanelPlayerSlotTemplate emptySlot;
        public PanelPlayerEquipSlotTemplate[] EquipSlot;
        /// <summary>
        /// Equip slot whose item list is open; null shows the stats panel.
        /// </summary>
        private PanelPlayerEquipSlotTemplate selectSlot;

        private List<PlayerItemsTemplate> itemsSelect = new List<PlayerItemsTemplate>();
        /// <summary>
        /// Cache of slot components by list index, filled on first use by GetChildObject.
        /// </summary>
        private Dictionary<int, PanelPlayerSlotTemplate> childDict = new Dictionary<int, PanelPlayerSlotTemplate>();
        /// <summary>
        /// Read by PanelPlayerSlotTemplate.BtnClick, which does nothing while this is true.
        /// </summary>
        public bool isFilling = false;

        public void OnEnable()
        {
            
            //set slot and toggle in not active
            SelectSlot(null);
            UpdateSlotValue();
            
        }

        public void OnDisable()
        {
            //clear items, off slots
            selectSlot = null;
            itemsSelect = new List<PlayerItemsTemplate>();
            HideChild();
            // Runs after icons are cleared so their sprites no longer count as used.
            Resources.UnloadUnusedAssets();
        }


        private void HideChild()
        {
            for (int i = 0; i < childDict.Keys.Count; i++)
            {
                childDict[i].HideIcon();
            }
        }

        /// <summary>
        /// Redraws every equip slot from the player's current gear. Left and right arm slots fall
        /// back to the BothArm item, so a two-handed item shows in both. Passing false keeps the
        /// toggles as they are, which SelectItem needs after an equip.
        /// </summary>
        private void UpdateSlotValue(bool UpdateIsOn = true)
        {
          
            foreach (PanelPlayerEquipSlotTemplate slot in EquipSlot)
            {
                if (UpdateIsOn)
                {
                    slot._thisToogle.isOn = false;
                }
                PlayerItemsTemplate itemInSlot = MyPlayer.instance.items.GetItemInSlot(slot.slotName);
                if (itemInSlot == null)
                {
                    if (slot.slotName == EquipedSlot.RightArm || slot.slotName == EquipedSlot.LeftArm)
                    {
                        itemInSlot = MyPlayer.instance.items.GetItemInSlot(EquipedSlot.BothArm);
                    }
                }
                slot.SetTemplate(itemInSlot);
            }
        }

        //set items for list on slot
        public void SelectSlot(PanelPlayerEquipSlotTemplate slot)
        {
            selectSlot = slot;
            if (selectSlot != null)
            {
                panelList.SetActive(true);
                panelInfo.SetActive(false);
                ShowItems();
            }
            else
            {
                panelList.SetActive(false);
                panelInfo.SetActive(true);
                SetInfo();
            }

        }

        //get items for slot
        private void ShowItems()
        {
            // Arm slots also list BothArm items, appended after the slot's own items.
            itemsSelect = MyPlayer.instance.items.GetItemsForSlot(selectSlot.slotName);
            if (selectSlot.slotName == EquipedSlot.RightArm || selectSlot.slotName == EquipedSlot.LeftArm)
            {
                itemsSelect.AddRange(MyPlayer.instance.items.GetItemsForSlot(EquipedSlot.BothArm));
            }
            itemCountAll = itemCountFill = itemsSelect.Count;
            FillItems(0);
            SetValueInItems();
        }

        //set templates for item list
        private void SetValueInItems()
        {
            isFilling = true;
            bool noneEquipped = true;
            // Filled and total counts are equal here, so every child in range receives an item.
            for (int i = 0; i < itemCountAll; i++)
            {
                PanelPlayerSlotTemplate child = GetChildObject(i);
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
                    if (noneEquipped && itemsSelect[i].isEquipped)
                    {
                        noneEquipped = false;
                    }

                }
            }
            // If no listed item is equipped, the empty choice is toggled on; it is never switched
            // off here.
            if (noneEquipped)
            {
                emptySlot._thisToogle.isOn = noneEquipped;
            }
            isFilling = false;
        }

        private void SetInfo()
        {
            string info = string.Empty;

            info += string.Format("{0} {1}/{2}\n", Localization.GetText("#Stat_HP"), (int)MyPlayer.instance.stats.GetStatValue(StatEnum.HP), (int)MyPlayer.instance.stats.GetStatValue(StatEnum.MAX_HP));
            info += string.Format("{0} {1}\n", Localization.GetText("#Stat_DEFENSE"),MyPlayer.instance.stats.GetStatValue(StatEnum.DEFENSE));
            info += string.Format("{0} {1}\n", Localization.GetText("#Stat_ATTACK"),MyPlayer.instance.stats.GetStatValue(StatEnum.ATTACK));

            info += string.Format("{0} {1}\n", Localization.GetText("#DaysOnTheIsland"),MyPlayer.instance.statistic.daysCount);
            info += string.Format("{0} {1}\n", Localization.GetText("#Kills"),MyPlayer.instance.statistic.Kills); 
            info += string.Format("{0} {1}\n", Localization.GetText("#Dies"),MyPlayer.instance.statistic.Deads);
            info += string.Format("{0} {1}\n", Localization.GetText("#CreateBuildings"),MyPlayer.instance.statistic.Builds);

            textInfo.text = info;
        }

        /// <summary>
        /// Null means the empty choice: the selected slot is cleared and its item unequipped. An
        /// open slot is required, since selectSlot is used in both branches.
        /// </summary>
        public void SelectItem(PlayerItemsTemplate clickItem)
        {
            if (clickItem != null)
            {
                //set item in slot in the save
                selectSlot.SetTemplate(clickItem);
                MyPlayer.instance.EquipItem(clickItem, true);
            }
            else
            {
                //removing item from a slot
                selectSlot.HideIcon();
                MyPlayer.instance.UnEquipItem(selectSlot.slotName, true);
            }
            UpdateSlotValue(false);
        }

        /// <summary>
        /// childObject comes from FillScrollBox; each index is looked up once and cached.
        /// </summary>
        private PanelPlayerSlotTemplate GetChildObject(int i)
        {
            if (!childDict.ContainsKey(i))
            {
                childDict.Add(i, childObject[i].GetComponent<PanelPlayerSlotTemplate>());
            }
            return childDict[i];
        }
    }
}
