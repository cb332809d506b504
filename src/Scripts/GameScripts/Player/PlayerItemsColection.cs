/*
 * Holds the player's inventory as a flat list of item stacks and keeps the rest of the game
 * informed. Changes to count, durability or equip state, plus adds and deletes, go out through
 * WorldEvents calls, and the old and new values are compared first so an unchanged value raises
 * nothing. Lookups match items by object id, template name, weapon type or equip slot. Several
 * static ItemFoSave overloads turn live items, resource entries, or a template name and count into
 * SavePlayerItems records. Loading replaces the whole list and re-announces the items that were
 * equipped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerItemsColection
{
    /// <summary>
    /// Each entry is one stack with its own itemObjectId; several entries may share a template, and
    /// the count queries add them up.
    /// </summary>
    public List<PlayerItemsTemplate> Items = new List<PlayerItemsTemplate>();

    public PlayerItemsColection()
    {
    }

    #region Load or Save

    /// <summary>
    /// Очистка списка
    /// </summary>
    public void Clear()
    {
        Items.Clear();
    }
    /// <summary>
    /// Очистка списка не экипированых предметов
    /// </summary>
    public void DeleteNotEqip()
    {
        for (int a = 0; a < Items.Count; a++)
        {
            if (!Items[a].isEquipped)
            {
                DeleteItem(Items[a]);
                // Stepping the index back is needed because Remove shifts the following items down
                // by one. Without it, the item that moves into this index would be skipped, so two
                // unequipped items in a row would leave the second one in the list.
                a--;
            }
        }
    }

    /// <summary>
    /// Установка списка
    /// </summary>
    /// <param name="itemsLoad"></param>
    public void LoadItem(List<SavePlayerItems> itemsLoad)
    {
        this.Items.Clear();

        foreach (var it in itemsLoad)
        {
            // The constructor takes durability from the template, and UpdateItem then overwrites
            // count, durability and equip state with the saved values.
            var item = new PlayerItemsTemplate(it.itemObjectId, it.itemTemplateId, it.itemCount);
            item.UpdateItem(it.itemCount, it.itemDurability, it.isEquipped);

            this.Items.Add(item);
            // Only equipped entries raise ItemEqip, so each piece of worn gear is announced once
            // for each loaded item.
            if (it.isEquipped)
            {
                WorldEvents.ItemEqip(item);
            }
        }
    }

    /// <summary>
    /// Zeroes, in place, each id in the array that matches no inventory item, and returns that same
    /// array instance, so the caller's array changes even if the return value is ignored.
    /// </summary>
    public int[] CheckItemId(int[] array)
    {
        for (int a = 0; a < array.Length; a++)
        {
            if (GetItemById(array[a]) == null)
            {
                array[a] = 0;
            }
        }
        return array;
    }

    #region Update item
    public void UpdateItem(int itemObjectId, int itemCount, int itemDurability, bool isEquipped)
    {
        // If no item has this id, Find gives null and the overload below returns at once.
        var item = Items.Find(r => r.itemObjectId ==            itemObjectId);

        UpdateItem(item, itemCount, itemDurability, isEquipped);


    }

    public void UpdateItem(PlayerItemsTemplate item, int itemCount, int itemDurability, bool isEquipped)
    {
        if (item == null)
            return;

        UpdateItemCount(item, itemCount);
        UpdateItemDurability(item, itemDurability);
        UpdateItemEquipped(item, isEquipped);
    }

    public void UpdateItemCount(PlayerItemsTemplate item, int itemCount)
    {
        if (item == null)
            return;

        // The delta is taken before the item changes: a count of 10 set to 7 sends -3, and a count
        // of 2 set to 5 sends +3.
        if (item.itemCount != itemCount)
        {
            int delta = itemCount - item.itemCount;
            item.UpdateItemCount(itemCount);
            WorldEvents.ItemUpdateCount(item,delta);
        }
    }

    public void UpdateItemDurability(PlayerItemsTemplate item, int itemDurability)
    {
        if (item == null)
            return;

        if (item.itemDurability != itemDurability)
        {
            item.UpdateItemDurability(itemDurability);
            WorldEvents.ItemUpdateDurability(item);
        }
    }

    public void UpdateItemEquipped(PlayerItemsTemplate item, bool isEquipped)
    {
        if (item == null)
            return;

        // ItemEqip is raised for both equipping and unequipping; the new state is read from
        // item.isEquipped.
        if (item.isEquipped != isEquipped)
        {
            item.UpdateItemEquipped(isEquipped);
            WorldEvents.ItemEqip(item);
        }
    }
    #endregion

    /// <summary>
    /// The new stack starts unequipped with the template's durability, and the event carries the
    /// full count as its delta, as if the count rose from zero.
    /// </summary>
    public PlayerItemsTemplate AddItem(int itemObjectId, int itemTemplateId, int itemCount)
    {
        var item = new PlayerItemsTemplate(itemObjectId, itemTemplateId, itemCount);
        Items.Add(item);
        WorldEvents.ItemUpdateCount(item, itemCount);
        return item;
    }

    public void DeleteItem(PlayerItemsTemplate item)
    {
        // The break sound plays only when an equipped item is deleted; the removal and the
        // ItemDelete event happen either way.
        if (item.isEquipped)
        {
            PlayerSound.Breakitem();
        }
        Items.Remove(item);
        WorldEvents.ItemDelete(item);
    }

    #endregion

    #region Get info
    public void PrintItem()
    {
        foreach (var it in Items)
        {
            string str = string.Empty;
            str += " itemObjectId " + it.itemObjectId;
            str += " itemCount " + it.itemCount;
            str += " itemName " + it.itemInfo.itemName;
            Debug.Log(str);
        }
    }

    public int GetItemCountByTemplateId(int id)
    {
        // Resolves the id to the template name and counts by that name, so every stack whose
        // template carries the name is included.
        return GetItemCountByTemplateId(ParseObjects.instance.items.GetTemplate(id).itemName);
    }

    public int GetItemCountByTemplateId(string templateName)
    {
        // Stacks without template info are skipped, and CompareTo returning zero counts as a name
        // match. Counts of the matching stacks are summed, so stacks of 20 and 5 give 25.
        List<PlayerItemsTemplate> itms =
            Items.FindAll(r => r.itemInfo!=null && r.itemInfo.itemName.CompareTo(templateName)==0);
        int counts = 0;
        foreach (var it in itms)
        {
            counts += it.itemCount;
        }
        return counts;
    }

    public int GetSubtypeCountByTemplateSubtype(WeaponType type)
    {
        List<PlayerItemsTemplate> subtypesItems =
            Items.FindAll(r => r.itemInfo!=null && r.itemInfo.type == type);
        int counts = 0;
        foreach (var it in subtypesItems)
        {
            counts += it.itemCount;
        }
        return counts;
    }

    public PlayerItemsTemplate GetItemById(int Id)
    {
        return Items.Find(r => r.itemObjectId == Id);
    }

    public PlayerItemsTemplate GetItemWithStat(StatEnum stat)
    {
        foreach(var item in this.Items)
        {
            foreach(var action in item.itemInfo.actions)
            {
                if(action.stat == stat)
                    return item;
            }
        }
        return null;
    }

    /// <summary>
    /// The right arm takes priority; a two-handed item is returned only when no equipped item sits
    /// in the right-arm slot.
    /// </summary>
    public PlayerItemsTemplate GetItemInMainArm()
    {
        var eq = GetItemInSlot(EquipedSlot.RightArm);
        if (eq != null)
            return eq;
        return GetItemInSlot(EquipedSlot.BothArm);
    }
    public PlayerItemsTemplate GetItemInLeftArm()
    {
        return GetItemInSlot(EquipedSlot.LeftArm);
    }

    /// <summary>
    /// Get list item for save
    /// </summary>
    /// <returns></returns>
    public List<SavePlayerItems> GetListForSave()
    {
        List<SavePlayerItems> savePlayerItems = new List<SavePlayerItems>();

        foreach (var it in this.Items)
        {
            savePlayerItems.Add(ItemFoSave(it));
        }

        return savePlayerItems;
    }

    /// <summary>
    /// Unlike the single-item overload, this copy is built field by field; both write isEquipped as
    /// false.
    /// </summary>
    public static List<SavePlayerItems> ItemFoSave(List<PlayerItemsTemplate> items)
    {
        List<SavePlayerItems> savePlayerItems = new List<SavePlayerItems>();

        foreach (var it in items)
        {
            SavePlayerItems newSave = new SavePlayerItems();
            newSave.itemTemplateId = it.itemInfo.itemId;
            newSave.itemObjectId = it.itemObjectId;
            newSave.itemCount = it.itemCount;
            newSave.itemDurability = it.itemDurability;
            newSave.isEquipped = false;
            savePlayerItems.Add(newSave);

        }
        return savePlayerItems;
    }

    public static SavePlayerItems ItemFoSave(PlayerItemsTemplate item)
    {
        return item.ItemFoSave();
    }

    /// <summary>
    /// Resource entries are looked up by name, and each record gets object id 0 and the template's
    /// full durability.
    /// </summary>
    public static List<SavePlayerItems> ItemFoSave(List<ResourceAddItem> items)
    {
        List<SavePlayerItems> save = new List<SavePlayerItems>();

        foreach (var it in items)
        {
            Debug.Log(it.name);
            ItemTemplate itemTemplate = ParseObjects.instance.items.GetTemplate(it.name);

            SavePlayerItems newSave = new SavePlayerItems();
            newSave.itemTemplateId = itemTemplate.itemId;
            newSave.itemObjectId = 0;
            newSave.itemCount = it.count;
            newSave.itemDurability = itemTemplate.durability;
            newSave.isEquipped = false;

            save.Add(newSave);
        }

        return save;
    }

    public static List<SavePlayerItems> ItemFoSave(int itemId, int itemCount)
    {
        ItemTemplate itemTemplate = ParseObjects.instance.items.GetTemplate(itemId);

        return ItemFoSave(itemTemplate.itemName, itemCount);
    }
    /// <summary>
    /// An unknown name is logged and gives an empty list. Otherwise the list holds one record with
    /// object id 0 and the template's durability.
    /// </summary>
    public static List<SavePlayerItems> ItemFoSave(string itemName, int itemCount)
    {
        List<SavePlayerItems> save = new List<SavePlayerItems>();

        ItemTemplate itemTemplate = ParseObjects.instance.items.GetTemplate(itemName);
        if (itemTemplate == null)
        {
            Debug.Log("ItemTemplate is null" + itemName);
            return save;
        }

        SavePlayerItems newSave = new SavePlayerItems();
        newSave.itemTemplateId = itemTemplate.itemId;
        newSave.itemObjectId = 0;
        newSave.itemCount = itemCount;
        newSave.itemDurability = itemTemplate.durability;
        newSave.isEquipped = false;

        save.Add(newSave);

        return save;
    }

    public bool CheckCraft(string recipeName, int mul)
    {
        return CheckCraft(ParseObjects.instance.recipes.GetRecipe(recipeName), mul);
    }

    /// <summary>
    /// Each ingredient must be covered by the summed count of same-named items times mul, so an
    /// ingredient of 3 with mul 2 needs at least 6. A null recipe fails, and a recipe with no
    /// ingredients passes.
    /// </summary>
    public bool CheckCraft(RecipeTemplate recipe, int mul)
    {
        if (recipe == null)
            return false;

        foreach (var ing in recipe.ingredient)
        {
            int have = GetItemCountByTemplateId(ing.item_name);

            if (have < ing.item_count * mul)
                return false;
        }

        return true;
    }

    public List<PlayerItemsTemplate> GetItemsWithName(string name)
    {
        return Items.FindAll(r => r.itemInfo != null && r.itemInfo.itemName.CompareTo(name) == 0);
    }
    public PlayerItemsTemplate GetItemWithName(string name)
    {
        return Items.Find(r => r.itemInfo != null && r.itemInfo.itemName.CompareTo(name) == 0);
    }

    /// <summary>
    /// Stacks of the given type are merged by template id into clones, so the inventory itself is
    /// left untouched. Stacks of 5 and 3 of one template come back as a single clone with count 8,
    /// keeping the first stack's object id and equip state.
    /// </summary>
    public List<PlayerItemsTemplate> GetItemsTypeWithStack(WeaponType type)
    {
        List<PlayerItemsTemplate> fitItems = new List<PlayerItemsTemplate>();

        foreach (var item in Items)
        {
            if (item.itemInfo == null)
                continue;
            if (item.itemInfo.type != type)
                continue;

            var index = fitItems.FindIndex(r => r.itemInfo.itemId == item.itemInfo.itemId);
            if (index != -1)
            {
                fitItems[index].itemCount += item.itemCount;

            }
            else
            {
                fitItems.Add(item.Clone());
            }

        }

        return fitItems;
    }

    public List<PlayerItemsTemplate> GetItemsForSlot(EquipedSlot slot)
    {
        return Items.FindAll(r => r.itemInfo != null && r.itemInfo.slot == slot);
    }

    /// <summary>
    /// Return item for slot. If item not equiped return null;
    /// </summary>
    /// <param name="slot"></param>
    /// <returns></returns>
    public PlayerItemsTemplate GetItemInSlot(EquipedSlot slot)
    {
        // The call without arguments binds to the parameterless overload, which returns all
        // equipped items. The params overload would return none for an empty slot list. The first
        // equipped item in a matching slot wins.
        return GetItemsEqip().Find(r => r.itemInfo != null && r.itemInfo.slot == slot);
    }

    public bool GetItemInSlotEqiped(EquipedSlot slot)
    {
        if (GetItemInSlot(slot) == null)
            return false;

        return true;
    }

    /// <summary>
    /// Only equipped items whose slot appears in the given list are returned, and an empty list
    /// yields an empty result. The break keeps an item from being added twice when a slot is
    /// repeated.
    /// </summary>
    public List<PlayerItemsTemplate> GetItemsEqip(params EquipedSlot[] slots)
    {
        List<PlayerItemsTemplate> itms = new List<PlayerItemsTemplate>();
        foreach (var searchedItem in Items)
        {
            if (!searchedItem.isEquipped)
            {
                continue;
            }
            for (int a = 0; a < slots.Length; a++)
            {
                if (searchedItem.itemInfo.slot == slots[a])
                {
                    itms.Add(searchedItem);
                    break;
                }
            }
        }
        return itms;
    }

    /// <summary>
    /// Only the two-handed slot is checked.
    /// </summary>
    public bool ShootingWeaponIsEqiped()
    {
        var eq = GetItemInSlot(EquipedSlot.BothArm);
        if(eq != null && eq.itemInfo.forShooting)
        {
            return true;
        }
        return false;
    }

    public List<PlayerItemsTemplate> GetItemsEqip()
    {
        return this.Items.FindAll(r => r.isEquipped);
    }

    public List<PlayerItemsTemplate> GetItemsUneqip()
    {
        return Items.FindAll(r => r.isEquipped==false);
    }
    
    

    public List<PlayerItemsTemplate> GetItemsForFastInventory()
    {
        return Items.FindAll(r => r.itemInfo.properties.is_for_use || r.itemInfo.is_for_equip);
    }

    #endregion


}
