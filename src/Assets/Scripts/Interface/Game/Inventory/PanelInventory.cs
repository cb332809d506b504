/*
 * Paged, filtered inventory grid. On enable it switches the build script to move mode, rebuilds
 * the static filter-to-type table, draws page 0, reloads both fast bars and subscribes to item
 * count, delete and equip events. On disable it unsubscribes, drops the selection, hides slot
 * icons and unloads unused assets. ShowPage is the central routine: it counts matching items,
 * sizes the page, picks the item slice, creates or toggles slot objects, fills them, then resets
 * selection and button states. Slots report clicks through SelectItem and UnSelectItem, and the
 * selection decides which of the use, drop and trash buttons are enabled.
 */
using System.Collections.Generic;
using System.Linq;
using Survival.Interface.Game.Tutorial;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Inventory
{
    public class PanelInventory : MonoBehaviour
    {

        public PanelInventoryFastPanel panelInventoryFastPanel;
        public PanelInventoryInfo panelInfo;
        public PanelInventortDeleteItem panelDeleteItem;
        public Button btnUse;
        public Button btnDrop;
        public Button btnTrash;
        public Button btnNextPage;
        public Button btnPrevPage;
        public PanelInventoryFilterToggle btnAllFilter;
        public PanelInventoryFilterToggle btnWeaponFilter;
        public PanelInventoryFilterToggle btnArmorFilter;
        public PanelInventoryFilterToggle btnBuildingFilter;
        public PanelInventoryFilterToggle btnOtherFilter;
        public Text textPage;

        public RectTransform panelContentRectTransform;
        public RectTransform panelTemplateRectTransform;
        private GridLayoutGroup _GridGroup;

        /// <summary>
        /// Slot objects in grid order, where index i is cell i of the current page;
        /// AddNewPanelTemplate appends clones until itemsToPage of them exist.
        /// </summary>
        public List<GameObject> childObject;
        /// <summary>
        /// Number of cells the current filter spans over all pages: free bag space plus matching
        /// items, plus one for the ancillary cell when shown. Every ShowPage recomputes it, so the
        /// initial 6 only holds before the first call.
        /// </summary>
        public int itemCountAll = 6;
        /// <summary>
        /// Cells per page, and also the number of slot objects kept in childObject.
        /// </summary>
        private int itemsToPage = 15;
        /// <summary>
        /// Extra cell shown as the grid's last child, only on the final page.
        /// </summary>
        public Transform itemAddNew;
        /// <summary>
        /// Cell showing the ancillary currency; it takes the first cell of page 0 under the All and
        /// Other filters while that balance is positive.
        /// </summary>
        public Transform ancillaryItem;
        /// <summary>
        /// Read by drop targets such as the action buttons and fast slots to tell an inventory drag
        /// apart from other pointer activity.
        /// </summary>
        public bool IsDraggingItem;
        /// <summary>
        /// How many slot objects have been created; once it reaches itemsToPage,
        /// AddNewPanelTemplate stops cloning.
        /// </summary>
        public int itemCountLoad;
        /// <summary>
        /// Zero-based index of the last page.
        /// </summary>
        private int maxPage;
        private int currentPage;
        /// <summary>
        /// Key into ItemTemplate.ItemInventoryCategory; every ShowPage query depends on it.
        /// </summary>
        private ItemInventoryType currentFilter;

        /// <summary>
        /// Item currently shown in the info panel; null when nothing is selected, which disables
        /// every action button.
        /// </summary>
        public PlayerItemsTemplate selectItem;

        /// <summary>
        /// Items shown on the current page, in slot order.
        /// </summary>
        private List<PlayerItemsTemplate> itemsSelect = new List<PlayerItemsTemplate>();

        /// <summary>
        /// Slot components cached by slot index and filled lazily by GetChildObject, so
        /// GetComponent runs once per slot.
        /// </summary>
        private Dictionary<int, PanelInventoySlotTemplate> childDict = new Dictionary<int, PanelInventoySlotTemplate>();


        private void Start()
        {

        }
        /// <summary>
        /// InitializeInventoryCategory must run before ShowPage, because ShowPage indexes
        /// ItemInventoryCategory by currentFilter. Listeners added here are removed in OnDisable.
        /// </summary>
        public void OnEnable()
        {
            SceneController.instance.panelBuilding.buildScript.SetBuildTypeMove();
            InitializeInventoryCategory();
            ShowPage();
            UpdateFastPanel();
            Events.instance.AddListener<EventItemUpdateCount>(ActionItemUpdateCount);
            Events.instance.AddListener<EventItemDelete>(ActionItemDelete);
            Events.instance.AddListener<EventItemEqip>(ActionItemEqip);
        }

        /// <summary>
        /// Replaces the static map from filter tab to accepted item types on every enable, since
        /// calling Add on an existing dictionary would throw on the repeated keys. Also resets the
        /// filter to All.
        /// </summary>
        private void InitializeInventoryCategory()
        {
            ItemTemplate.ItemInventoryCategory = new Dictionary<ItemInventoryType, List<WeaponType>>();
            List<WeaponType> weaponTypeForWeapon = new List<WeaponType>();
            weaponTypeForWeapon.Add(WeaponType.Axe);
            weaponTypeForWeapon.Add(WeaponType.Bow);
            weaponTypeForWeapon.Add(WeaponType.Pick);
            weaponTypeForWeapon.Add(WeaponType.Sword);
            weaponTypeForWeapon.Add(WeaponType.Сlub);
            weaponTypeForWeapon.Add(WeaponType.Pick);
            ItemTemplate.ItemInventoryCategory.Add(ItemInventoryType.Weapon, weaponTypeForWeapon);

            List<WeaponType> weaponTypeForArmor = new List<WeaponType>();
            weaponTypeForArmor.Add(WeaponType.Hand);
            weaponTypeForArmor.Add(WeaponType.Boots);
            weaponTypeForArmor.Add(WeaponType.Helmet);
            weaponTypeForArmor.Add(WeaponType.Pants);
            weaponTypeForArmor.Add(WeaponType.Armor);
            ItemTemplate.ItemInventoryCategory.Add(ItemInventoryType.Armor, weaponTypeForArmor);

            List<WeaponType> weaponTypeForBuilding = new List<WeaponType>();
            weaponTypeForBuilding.Add(WeaponType.BuildingsInterior);
            weaponTypeForBuilding.Add(WeaponType.BuildingsOther);
            weaponTypeForBuilding.Add(WeaponType.BuildingsStone);
            weaponTypeForBuilding.Add(WeaponType.BuildingsWood);
            ItemTemplate.ItemInventoryCategory.Add(ItemInventoryType.Building, weaponTypeForBuilding);

            List<WeaponType> weaponTypeForOther = new List<WeaponType>();
            weaponTypeForOther.Add(WeaponType.None);
            weaponTypeForOther.Add(WeaponType.Special);
            weaponTypeForOther.Add(WeaponType.Decor);
            weaponTypeForOther.Add(WeaponType.Food);
            weaponTypeForOther.Add(WeaponType.Egg);
            weaponTypeForOther.Add(WeaponType.Resource);
            ItemTemplate.ItemInventoryCategory.Add(ItemInventoryType.Other, weaponTypeForOther);

            List<WeaponType> weaponTypeForAll = new List<WeaponType>();
            // All takes every WeaponType value, so any item passes that filter.
            foreach (WeaponType wt in System.Enum.GetValues(typeof(WeaponType)))
            {
                weaponTypeForAll.Add(wt);
            }
            ItemTemplate.ItemInventoryCategory.Add(ItemInventoryType.All, weaponTypeForAll);
            currentFilter = ItemInventoryType.All;
        }

        public void OnDisable()
        {
            Events.instance.RemoveListener<EventItemUpdateCount>(ActionItemUpdateCount);
            Events.instance.RemoveListener<EventItemDelete>(ActionItemDelete);
            Events.instance.RemoveListener<EventItemEqip>(ActionItemEqip);
            selectItem = null;
            itemsSelect = new List<PlayerItemsTemplate>();
            HideChild();
            // Runs after the slot icons are hidden, so assets that only those icons referenced can
            // be freed.
            Resources.UnloadUnusedAssets();
        }

        private void HideChild()
        {
            // Looks slots up by index 0 to Count-1. These match the keys because SetValueInItems
            // caches consecutive indices starting at 0.
            for (int i = 0; i < childDict.Keys.Count; i++)
            {
                childDict[i].HideIcon();
            }
        }
        /// <summary>
        /// Updates only the slot showing the changed item, if one is on screen, without redrawing
        /// the page.
        /// </summary>
        private void ActionItemUpdateCount(EventItemUpdateCount arg)
        {
            var child = GetChildFromId(arg.item.itemObjectId);
            if (child != null)
            {
                child.SetCount(arg.item.itemCount);
            }
        }
        /// <summary>
        /// A deletion can shift every later item forward, so the whole current page is rebuilt
        /// rather than one slot cleared.
        /// </summary>
        private void ActionItemDelete(EventItemDelete arg)
        {
            ShowPage(currentPage);
        }
        /// <summary>
        /// Refreshes only the equipped marker of the slot showing this item, if any.
        /// </summary>
        private void ActionItemEqip(EventItemEqip arg)
        {
            var child = GetChildFromId(arg.item.itemObjectId);
            if (child != null)
            {
                child.SetIsEqiped(arg.item.isEquipped);
            }
        }

        /// <summary>
        /// A negative page keeps currentPage, so callers can redraw in place with ShowPage(-1).
        /// </summary>
        public void ShowPage(int page = 0)
        {
            if (page >= 0)
            {
                currentPage = page;
            }
            int filteredItemsCount = MyPlayer.instance.items.Items.Where(itm => ItemTemplate.ItemInventoryCategory[currentFilter].Contains(itm.itemInfo.type)).Count();
            int itemsPerPage = this.itemsToPage;
            int allItems = MyPlayer.instance.items.Items.Count;

            // Cells for this filter are free bag space (bag size minus all items) plus the items
            // that match. Example: bag size 30 with 20 items, 8 of them weapons, under the Weapon
            // filter gives 30 - 20 + 8 = 18 cells.
            itemCountAll = MyPlayer.instance.bag.size - allItems + filteredItemsCount;

            // Page p takes matching items p*15 through p*15+14.
            itemsSelect = MyPlayer.instance.items.Items.Where(itm => ItemTemplate.ItemInventoryCategory[currentFilter].Contains(itm.itemInfo.type)).Skip(currentPage * itemsToPage).Take(itemsPerPage).ToList();
            // With a positive ancillary balance under All or Other, one more cell is counted. On
            // page 0 that cell holds ancillaryItem, so only 14 items are taken there.
            if (Balance.Get(Currency.ANCILLARY) > 0)
            {
                if (currentFilter == ItemInventoryType.All || currentFilter == ItemInventoryType.Other)
                {
                    itemCountAll = MyPlayer.instance.bag.size - allItems + filteredItemsCount + 1;
                    if (currentPage == 0)
                    {
                        itemsPerPage -= 1;
                        ancillaryItem.gameObject.SetActive(true);
                    }
                    else
                    {
                        ancillaryItem.gameObject.SetActive(false);
                    }
                    // On later pages the slice shifts back by one to account for the ancillary
                    // cell on page 0. Page 1 starts at index 15 - 1 = 14, the item page 0 had no
                    // room for. On page 0 the skip count is -1, which Skip treats as 0.
                    itemsSelect = MyPlayer.instance.items.Items.Where(itm => ItemTemplate.ItemInventoryCategory[currentFilter].Contains(itm.itemInfo.type)).Skip(currentPage * itemsToPage - 1).Take(itemsPerPage).ToList();
                }
                else
                {
                    ancillaryItem.gameObject.SetActive(false);
                }
            }
            else
            {
                ancillaryItem.gameObject.SetActive(false);
            }

            // The +1 reserves room for the itemAddNew cell. Example: 18 cells gives 19 / 15 = 1
            // with remainder 4, so pages 0 and 1. With 29 cells, 30 / 15 = 2 with remainder 0 is
            // decremented to 1, because the add cell exactly fills page 1.
            maxPage = (itemCountAll + 1) / itemsToPage;
            if ((itemCountAll + 1) % itemsToPage == 0) maxPage--;
            textPage.text = (currentPage + 1).ToString();
            // Sizes the grid, shows the right number of slot objects and creates any missing ones
            // before SetValueInItems writes into them.
            FillItems(1);

            if (currentPage == maxPage)
            {
                // Moving the add cell to the last sibling places it after all slots in the grid
                // layout.
                itemAddNew.transform.SetAsLastSibling();
                itemAddNew.gameObject.SetActive(true);
                btnNextPage.interactable = false;
            }
            else
            {
                itemAddNew.gameObject.SetActive(false);
                btnNextPage.interactable = true;
            }

            btnPrevPage.interactable = currentPage != 0;

            // Slots are filled first. DisableToggle then clears any toggle left on and the
            // selection, so each page starts with the action buttons disabled.
            SetValueInItems();
            DisableToggle();
            UpdateAllBtn();
            HighlightImageForTutorial();
        }

        /// <summary>
        /// Slot i gets itemsSelect[i] or is emptied; a slot object without a slot component is
        /// skipped.
        /// </summary>
        private void SetValueInItems()
        {
            for (int i = 0; i < itemsToPage; i++)
            {
                var child = GetChildObject(i);
                if (child)
                {
                    if (i < itemsSelect.Count)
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
        /// Also called by the fast panel after it assigns an item, which clears the inventory
        /// selection.
        /// </summary>
        public void DisableToggle()
        {
            for (int i = 0; i < itemsToPage; i++)
            {
                var child = GetChildObject(i);
                if (child)
                {
                    child.SetToogleIsOn(false);
                }
            }
            panelInfo.Hide();
            selectItem = null;
            UpdateAllBtn();
        }
        /// <summary>
        /// Each slot click replaces the previous selection and refreshes the info panel and
        /// buttons.
        /// </summary>
        public void SelectItem(PlayerItemsTemplate clickItem)
        {
            selectItem = clickItem;
            panelInfo.Show(selectItem);
            UpdateAllBtn();
        }
        /// <summary>
        /// Clears the selection only when panelInfo.Clear returns true for the given item.
        /// </summary>
        public void UnSelectItem(PlayerItemsTemplate clickItem)
        {
            if (panelInfo.Clear(clickItem))
            {
                selectItem = null;
                UpdateAllBtn();
            }
        }
        private void UpdateAllBtn()
        {
            UpdateBtnUse();
            UpdateBtnDrop();
            UpdateBtnTrash();
        }
        private void UpdateBtnUse()
        {
            // Use is enabled for items that can be equipped, used or built.
            if (selectItem != null && (selectItem.itemInfo.is_for_equip || selectItem.itemInfo.properties.is_for_use || selectItem.itemInfo.properties.is_for_build))
            {
                btnUse.interactable = true;
            }
            else
            {
                btnUse.interactable = false;
            }
        }
        public void ClickBtnUse()
        {

            if (selectItem == null || selectItem.itemInfo == null) return;
            // Buildable items open the building panel and close the options panel instead of going
            // through the player's ActionItem.
            if (selectItem.itemInfo.properties.is_for_build)
            {
                SceneController.instance.panelBuilding.Show(selectItem);
                SceneOption.instance.panelOption.Hide();
            }
            else
            {
                MyPlayer.instance.ActionItem(selectItem);
            }
        }
        private void UpdateBtnDrop()
        {
            // Drop and trash are allowed only for an unequipped selection, only while
            // tutorialQuest is true, and only when the energy quest step is not Progress.
            var isDrop = selectItem != null && !selectItem.isEquipped
                && MyPlayer.instance.tutorial.tutorialQuest
                && MyPlayer.instance.tutorial.EnergyQuestTutorialStep != EnergyQuestTutorialStep.Progress;
            btnDrop.interactable = isDrop;
        }
        public void ClickBtnDrop()
        {
            // Unlike trash, drop acts at once with no confirmation: the item is dropped and then
            // removed from the inventory.
            PlayerSound.DropItems();
            MyPlayer.instance.DropItem(selectItem);
            MyPlayer.instance.DeleteItem(selectItem);
        }
        private void UpdateBtnTrash()
        {
            var isDel = selectItem != null && !selectItem.isEquipped
                && MyPlayer.instance.tutorial.tutorialQuest
                && MyPlayer.instance.tutorial.EnergyQuestTutorialStep != EnergyQuestTutorialStep.Progress;
            btnTrash.interactable = isDel;

        }
        public void ClickBtnTrash()
        {
            // Trash only opens the confirmation panel; the deletion itself happens in that panel's
            // ClickBtnTrash.
            panelDeleteItem.Show(selectItem);
        }
        public void ClickBtnNextPage()
        {
            // Clamped to the range 0 to maxPage, so clicking next on the last page, or previous on
            // the first, keeps the page.
            currentPage = Mathf.Clamp(currentPage + 1, 0, maxPage);
            ShowPage(currentPage);
        }
        public void ClickBtnNextPrev()
        {
            currentPage = Mathf.Clamp(currentPage - 1, 0, maxPage);
            ShowPage(currentPage);
        }
        public void ClickBtnWeaponFilter()
        {
            // Each filter handler reacts to its toggle changing. Turned on, it highlights itself,
            // switches the filter and redraws from page 0. Turned off, it only resets its image,
            // and the redraw is left to whichever toggle turns on.
            if (btnWeaponFilter.toggle.isOn)
            {
                btnWeaponFilter.EnableFilerImage();
                currentFilter = ItemInventoryType.Weapon;
                ShowPage(0);
            }
            else
            {
                btnWeaponFilter.DisableFilerImage();
            }
        }
        public void ClickBtnArmorFilter()
        {
            if (btnArmorFilter.toggle.isOn)
            {
                btnArmorFilter.EnableFilerImage();
                currentFilter = ItemInventoryType.Armor;
                ShowPage(0);
            }
            else
            {
                btnArmorFilter.DisableFilerImage();
            }
        }
        public void ClickBtnBuildingFilter()
        {
            if (btnBuildingFilter.toggle.isOn)
            {
                btnBuildingFilter.EnableFilerImage();
                currentFilter = ItemInventoryType.Building;
                ShowPage(0);
            }
            else
            {
                btnBuildingFilter.DisableFilerImage();
            }
        }
        public void ClickBtnOtherFilter()
        {
            if (btnOtherFilter.toggle.isOn)
            {
                btnOtherFilter.EnableFilerImage();
                currentFilter = ItemInventoryType.Other;
                ShowPage(0);
            }
            else
            {
                btnOtherFilter.DisableFilerImage();
            }
        }
        public void ClickBtnAllFilter()
        {
            if (btnAllFilter.toggle.isOn)
            {
                btnAllFilter.EnableFilerImage();
                currentFilter = ItemInventoryType.All;
                ShowPage(0);
            }
            else
            {
                btnAllFilter.DisableFilerImage();
            }
        }
        /// <summary>
        /// Reloads both fast-slot views, the one inside this panel and the in-game one on the scene
        /// controller, from the player's fastItems array.
        /// </summary>
        public void UpdateFastPanel()
        {
            panelInventoryFastPanel.Load();
            SceneController.instance.panelInventoryFast.Load();
        }

        /// <summary>
        /// Caches the slot component on first use. i must be a valid childObject index, which holds
        /// for 0 to itemsToPage-1 once AddNewPanelTemplate has run.
        /// </summary>
        private PanelInventoySlotTemplate GetChildObject(int i)
        {
            if (!childDict.ContainsKey(i))
            {
                childDict.Add(i, childObject[i].GetComponent<PanelInventoySlotTemplate>());
            }
            return childDict[i];
        }

        /// <summary>
        /// Linear search of the cached slots for the one showing the given item object id; returns
        /// null when no cached slot shows it.
        /// </summary>
        private PanelInventoySlotTemplate GetChildFromId(int id)
        {
            foreach (int key in childDict.Keys)
            {
                if (childDict[key].itemObjectId == id)
                {
                    return childDict[key];
                }
            }
            return null;
        }

        public void FillItems(int otherElement = 0)
        {
            if (_GridGroup == null) _GridGroup = panelContentRectTransform.GetComponent<GridLayoutGroup>();
            // Row height is the usable content height divided by rows per page. Example: height
            // 600, vertical padding 20, 15 cells in 3 columns gives 5 rows and (600 - 20) / 5 =
            // 116. Cell width is left unchanged.
            _GridGroup.cellSize = new Vector2(_GridGroup.cellSize.x, Mathf.Abs((panelContentRectTransform.rect.height - _GridGroup.padding.vertical) / (itemsToPage / _GridGroup.constraintCount)));
            ActivateChild();
            AddNewPanelTemplate();
        }

        private void ActivateChild()
        {
            int childObjectCount = childObject.Count - 1;
            // Visible slots are the cells left on this page, capped at itemsToPage. Example: 18
            // cells on page 1 gives 18 - 15 = 3. A negative remainder clamps to 0.
            int forLoop = Mathf.Clamp(itemsToPage, 0, itemCountAll - (itemsToPage * currentPage));

            for (int i = 0; i < forLoop; i++)
            {
                // The bound check skips indices past the end of childObject, which happens on the
                // first call, before AddNewPanelTemplate has created the slots.
                if (childObjectCount >= i && childObject[i] != null)
                    childObject[i].SetActive(true);
            }
            for (int i = forLoop; i < itemsToPage; i++)
            {
                if (childObjectCount >= i && childObject[i] != null)
                    childObject[i].SetActive(false);
            }
        }

        private void AddNewPanelTemplate()
        {
            // Clones the template until itemsToPage slot objects exist, then sets itemCountLoad so
            // later calls do nothing. Names encode row and column: index 7 with 3 columns becomes
            // Item_2_1.
            if (itemCountLoad < itemsToPage)
            {
                for (int i = itemCountLoad; i < itemsToPage; i++)
                {
                    int line = (i / _GridGroup.constraintCount);
                    int column = i % _GridGroup.constraintCount;

                    GameObject cell = Instantiate(panelTemplateRectTransform.gameObject);
                    RectTransform rect = cell.GetComponent<RectTransform>();

                    cell.SetActive(true);
                    cell.name = "Item_" + line + "_" + column;
                    rect.SetParent(panelContentRectTransform);
                    // Scale is reset after reparenting because SetParent keeps world scale by
                    // default, which can leave the clone scaled by its new parent.
                    cell.transform.localScale = Vector3.one;
                    childObject.Add(cell);
                }
                itemCountLoad = itemsToPage;
            }
        }

        public Transform GetSelectedTutorialImage()
        {
            // Matches slots by the item type id the tutorial selected. A slot without an item
            // yields null there and never matches.
            var item = childObject.Find(itm => MyPlayer.instance.tutorial.SelectItemId == itm.GetComponent<PanelInventoySlotTemplate>().myItem?.itemInfo.itemId);
            return item != null ? item.GetComponent<PanelInventoySlotTemplate>().imgIcon.transform : null;
        }

        public Transform GetFastSlotImage()
        {
            // GetComponentInChildren checks the object itself first, so this returns the first
            // fast slot's own transform.
            return panelInventoryFastPanel.fastSlots[0].GetComponentInChildren<Transform>();
        }

        private void HighlightImageForTutorial()
        {
            // During the energy quest Progress step, the tutorial target is made to glow when the
            // current filter can show it. Otherwise the All filter is shaken to point the player
            // back to it.
            if (MyPlayer.instance.tutorial.EnergyQuestTutorialStep == EnergyQuestTutorialStep.Progress)
            {
                if (currentFilter == ItemInventoryType.All || currentFilter == ItemInventoryType.Other)
                {
                    SceneTutorial.instance.tutorialController.ResetStepValues();
                    var image = GetSelectedTutorialImage();
                    if (image != null)
                        SceneTutorial.instance.tutorialController.GlowEffect(image, GlowTarget.Apple);
                }
                else
                {
                    SceneTutorial.instance.tutorialController.ResetStepValues();
                    SceneTutorial.instance.tutorialController.ShakeEffect(btnAllFilter.transform, false, true);
                }

            }
        }
    }
}
