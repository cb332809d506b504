/*
 * Shows the contents of a drop box as a grid of icons, lets the player pick items that fit in the
 * bag's free slots, and hands all or the picked items to the player. Init subscribes to the
 * loot-open event. Its handler first fills the item and icon lists through SetLootItems, then
 * OpenPanel sizes the grid, pauses the game and counts free slots. CheckSlots toggles one icon and
 * moves slots between free and reserved. TakeAll or TakeSelected passes items to the player and
 * then ClosePanel destroys the icons, clears all lists and unpauses. OpenPanel must follow
 * SetLootItems because it reads the item count and creates the selection list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PanelLoot : MonoBehaviour {
    public GridLayoutGroup grid;
    public RectTransform Content;
    public Text FreeSlotsCount;
    int freeSlots;
    public GameObject template;
    public Button TakeAllButton;
    public Button TakeAllSelect;

    /// <summary>
    /// Stays null until OpenPanel creates it, and ClosePanel and CheckSlots both use it, so the
    /// panel must have been opened before either runs.
    /// </summary>
    List<SavePlayerItems> SelectedLootItems;

    public List<SavePlayerItems> CurrentLootItems = new List<SavePlayerItems>();
    public List<LootItemIconTemplate> CurrentLootIcons = new List<LootItemIconTemplate>();
    private DropBox box;

    private bool isOpen = false;

    public void Init()
    {
        Events.instance.AddListener<EventLootOpenBox>(ListenerLootOpenBox);
    }

    public void OnDestroy()
    {
        Events.instance.RemoveListener<EventLootOpenBox>(ListenerLootOpenBox);
    }

    void ListenerLootOpenBox(EventLootOpenBox arg)
    {
        // Ignores a second open event while a box is shown, so icons are not built twice on top of
        // the current ones.
        if (isOpen)
            return;

        SetLootItems(arg.box);
        OpenPanel();
    }

    public void ClosePanel()
    {
        isOpen = false;
        box = null;
        // The icon GameObjects are destroyed here because clearing the list alone would leave them
        // parented under Content.
        for (int i = 0; i < CurrentLootIcons.Count; i++)
        {
            Destroy(CurrentLootIcons[i].gameObject);
        }
        SelectedLootItems.Clear();
        CurrentLootIcons.Clear();
        CurrentLootItems.Clear();
        this.gameObject.SetActive(false);

        // Undoes the pause and full-menu flags that OpenPanel set.
        MApplication.pause = false;
        MApplication.fullMenu = false;
        WorldEvents.LootClose();

        Resources.UnloadUnusedAssets();
    }

    public void OpenPanel()
    {
        isOpen = true;
        MApplication.pause = true;
        MApplication.fullMenu = true;
        // Height is rows × cell height, with rows = count / columns rounded up: 7 items with
        // constraintCount 3 give 7/3 = 2 plus 1 for the remainder, so 3 rows. Cell size is read
        // from Content's own GridLayoutGroup, while the column count comes from the grid field.
        Content.sizeDelta = new Vector2(0, ((GridLayoutGroup)Content.GetComponent("GridLayoutGroup")).cellSize.y * (CurrentLootItems.Count / grid.constraintCount + (CurrentLootItems.Count % grid.constraintCount == 0 ? 0 : 1)));
        gameObject.SetActive(true);
        // Free slots are bag capacity minus the number of entries already held.
        freeSlots = MyPlayer.instance.bag.size - MyPlayer.instance.items.Items.Count;
        FreeSlotsCount.text = Localization.GetText("#FreeSlots") + freeSlots.ToString();
        // Take-all is allowed only if each loot entry could have a slot of its own. Stacking onto
        // held items is not counted here.
        TakeAllButton.interactable = (freeSlots - CurrentLootItems.Count >= 0);
        SelectedLootItems = new List<SavePlayerItems>();
    }

    public void SetLootItems(DropBox box)
    {
        this.box = box;
        SetCurrentLootItems(box.items);
    }

    void SetCurrentLootItems(List<SavePlayerItems> items)
    {
        // Take-selected stays disabled until CheckSlots records a selection.
        TakeAllSelect.interactable = false;
        CurrentLootIcons.Clear();
        CurrentLootItems.Clear();
        for (int i = 0; i < items.Count; i++)
        {
            CurrentLootItems.Add(items[i]);
            GameObject iconObject = Instantiate(template);
            iconObject.transform.SetParent(Content);
            // After SetParent the local scale is reset to one, so the icon is not shrunk or
            // stretched by the parent's scale.
            iconObject.transform.localScale = Vector3.one;
            iconObject.SetActive(true);
            ItemTemplate itemTemplate = ParseObjects.instance.items.GetTemplate(items[i].itemTemplateId);
            Sprite sprite = itemTemplate.GetIcon();
            LootItemIconTemplate lootTemplate = iconObject.GetComponent<LootItemIconTemplate>();
            // The index i passed to the icon is the item's position in both CurrentLootItems and
            // CurrentLootIcons, which CheckSlots takes as pos.
            lootTemplate.SetItem(sprite, items[i].itemDurability, itemTemplate.durability, items[i].itemCount, i);
            CurrentLootIcons.Add(lootTemplate);
        }
    }

    /// <summary>
    /// Toggles the item at pos. Cost is 0 slots if it stacks into a partly filled held stack, else
    /// 1. With max_stack 10: 4 held plus 3 looted gives 10-(3+4)=3&gt;0, so 0 slots. With none held
    /// the cost is 1. With 13 held, 13%10=3, so 0. With 20 held, the remainder is 0, so 1.
    /// </summary>
    public void CheckSlots(int pos)
    {
        if (!CurrentLootIcons[pos].IsOn)
        {
            int takeSlots;
            SavePlayerItems item = CurrentLootItems[pos];
            ItemTemplate cTemplate = ParseObjects.instance.items.GetTemplate(item.itemTemplateId);
            int equalIdCount = MyPlayer.instance.items.GetItemCountByTemplateId(item.itemTemplateId);
            if (equalIdCount - cTemplate.max_stack <= 0)
            {
                if (equalIdCount > 0 && cTemplate.max_stack - (item.itemCount + equalIdCount) > 0)
                {
                    takeSlots = 0;
                }
                else
                {
                    takeSlots = 1;
                }
            }
            else
            {
                if (equalIdCount % cTemplate.max_stack > 0)
                {
                    takeSlots = 0;
                }
                else
                {
                    takeSlots = 1;
                }
            }
            // A selection is accepted only when enough free slots remain. Otherwise the icon is
            // forced back to off.
            if (freeSlots - takeSlots >= 0)
            {
                freeSlots -= takeSlots;
                CurrentLootIcons[pos].SetOn();
                SelectedLootItems.Add(item);
            }
            else
            {
                CurrentLootIcons[pos].SetOff();
            }
        }
        else
        {
            // Deselecting recomputes the cost with the same formula, so the slots given back match
            // those taken as long as the held count has not changed in between.
            int takeSlots;
            SavePlayerItems item = CurrentLootItems[pos];
            ItemTemplate cTemplate = ParseObjects.instance.items.GetTemplate(item.itemTemplateId);
            int equalIdCount = MyPlayer.instance.items.GetItemCountByTemplateId(item.itemTemplateId);
            if (equalIdCount - cTemplate.max_stack <= 0)
            {
                if (equalIdCount > 0 && cTemplate.max_stack - (item.itemCount + equalIdCount) > 0)
                {
                    takeSlots = 0;
                }
                else
                {
                    takeSlots = 1;
                }
            }
            else
            {
                if (equalIdCount % cTemplate.max_stack > 0)
                {
                    takeSlots = 0;
                }
                else
                {
                    takeSlots = 1;
                }
            }
            freeSlots += takeSlots;
            SelectedLootItems.Remove(item);
            CurrentLootIcons[pos].SetOff();
        }
        // The button and label are refreshed after either branch, so they always show the current
        // selection and free count.
        TakeAllSelect.interactable = SelectedLootItems.Count > 0;
        FreeSlotsCount.text = Localization.GetText("#FreeSlots") + freeSlots.ToString();
    }

    public void TakeAll()
    {
        if (box != null)
        {
            // Passes the whole box list, not CurrentLootItems. When box is null the sound still
            // plays and the panel still closes.
            MyPlayer.instance.GetDropBox(box, box.items);
        }
        PlayerSound.TakeItem();
        ClosePanel();
    }

    public void TakeSelected()
    {
        if (box != null)
        {
            // The selection must be handed over before ClosePanel, which clears SelectedLootItems.
            MyPlayer.instance.GetDropBox(box, SelectedLootItems);
        }
        PlayerSound.TakeItem();
        ClosePanel();
    }
}
