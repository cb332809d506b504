/*
 * One inventory stack: a template resolved from the template id, plus per-instance object id,
 * count, durability and equip flag. Helpers update these fields, build a save record, compose
 * localized text, clone the stack and order stacks.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PlayerItemsTemplate
{
    /// <summary>
    /// The template is excluded from serialization; only the object id, count, durability and equip
    /// flag are written, and itemInfo is filled by the constructor or by Clone.
    /// </summary>
    [NonSerialized]
    public ItemTemplate itemInfo;
    public int itemObjectId;
    public int itemCount;
    public int itemDurability;
    public bool isEquipped;

    public PlayerItemsTemplate() { }

    #region Init

    public PlayerItemsTemplate(int itemObjectId, int itemTemplateId, int itemCount)
    {
        this.itemObjectId = itemObjectId;
        this.itemCount = itemCount;
        this.isEquipped = false;


        // If the id has no template, itemInfo stays null and durability keeps its default of zero.
        this.itemInfo = ParseObjects.instance.items.GetTemplate(itemTemplateId);

        if (itemInfo != null)
        {
            this.itemDurability = itemInfo.durability;
        }

    }
    #endregion

    #region Get info
    public override string ToString()
    {
        string inf = string.Empty;
        inf += "\n itemInfo: " + itemInfo.ToString();
        inf += "\n itemObjectId: " + itemObjectId;
        inf += "\n itemCount: " + itemCount;
        inf += "\n itemDurability: " + itemDurability;
        inf += "\n isEquipped: " + isEquipped;
        return inf;
    }
    #endregion

    #region Update item
    public void UpdateItem(int itemCount, int itemDurability, bool isEquipped)
    {
        this.itemCount = itemCount;
        this.itemDurability = itemDurability;
        this.isEquipped = isEquipped;
    }

    public void UpdateItemCount(int itemCount)
    {
        this.itemCount = itemCount;
    }
    public void UpdateItemDurability(int itemDurability)
    {
        this.itemDurability = itemDurability;
    }
    public void UpdateItemEquipped(bool isEquipped)
    {
        this.isEquipped = isEquipped;
    }
    #endregion

    #region Actions for Item

    /// <summary>
    /// The record always stores isEquipped as false and takes the template id from itemInfo.
    /// </summary>
    public SavePlayerItems ItemFoSave()
    {
        return new SavePlayerItems()
        {
            itemTemplateId = itemInfo.itemId,
            itemObjectId = itemObjectId,
            itemCount = itemCount,
            itemDurability = itemDurability,
            isEquipped = false,
        };
    }



    #endregion

    #region Localization

    public string GetDurabilityLocalization()
    {
        return itemInfo.GetDurabilityLocalization(this.itemDurability);
    }

    public string GetInfoLocalization()
    {
        string res = this.itemInfo.GetDescriptionLocalization() + "\n";
        res += this.itemInfo.GetActionsLocalization();
        res += this.itemInfo.GetStatsLocalization();
        res += this.GetDurabilityLocalization();
        // Trim drops leading or trailing line breaks that remain when some of the parts are empty.
        res = res.Trim();
        return res;
    }

    #endregion

    #region Comparison 

    /// <summary>
    /// The clone shares the same itemInfo reference, and changing its count, as the stack merging
    /// in the collection does, leaves the original stack unchanged.
    /// </summary>
    public PlayerItemsTemplate Clone()
    {
        return new PlayerItemsTemplate()
        {
            itemInfo = this.itemInfo,
            itemObjectId = this.itemObjectId,
            itemCount = this.itemCount,
            itemDurability = this.itemDurability,
            isEquipped = this.isEquipped,
        };
    }

    /// <summary>
    /// Equipped stacks sort before unequipped ones, then by ascending count. An unequipped stack of
    /// 2 comes before an unequipped stack of 9, and any equipped stack comes before both.
    /// </summary>
    public int CompareTo(PlayerItemsTemplate other)
    {
        if (this.isEquipped != other.isEquipped)
            return this.isEquipped ? -1 : 1;

        return this.itemCount.CompareTo(other.itemCount);
    }

    #endregion

}
