/*
 * Serializable copy of one inventory item. Only ids, count, durability and the equipped flag are
 * stored, and the item template and name are looked up in ParseObjects after loading.
 */
using System;

[Serializable]
public class SavePlayerItems
{
    public int itemTemplateId;
    public int itemObjectId;
    public int itemCount;
    public int itemDurability;
    public bool isEquipped;

    /// <summary>
    /// Runtime caches left out of the save. After deserialization _itemName is null rather than
    /// empty, which is why the name getter checks for both.
    /// </summary>
    [NonSerialized] private ItemTemplate _itemInfo;
    [NonSerialized] private string _itemName = string.Empty;

    public SavePlayerItems()
    {
    }

    /// <summary>
    /// Copies an item with a new count and itemObjectId reset to 0. Reading item.itemName goes
    /// through the getter, so the copy gets a fixed name even if the source only had its template
    /// name.
    /// </summary>
    public SavePlayerItems(SavePlayerItems item, int count)
    {
        itemTemplateId = item.itemTemplateId;
        itemName = item.itemName;
        itemObjectId = 0;
        itemCount = count;
        itemDurability = item.itemDurability;
        isEquipped = item.isEquipped;
    }

    public string itemName
    {
        get
        {
            // Without a name set, the template is looked up on every read and the result is not
            // cached.
            if (_itemName != string.Empty && _itemName != null)
                return _itemName;
            return ParseObjects.instance.items.GetTemplate(itemTemplateId).itemName;
        }
        set { _itemName = value; }
    }

    public ItemTemplate itemInfo
    {
        get
        {
            // The template is cached after the first lookup, so a later change to itemTemplateId
            // does not refresh it.
            if (_itemInfo == null)
            {
                _itemInfo = ParseObjects.instance.items.GetTemplate(itemTemplateId);
            }

            return _itemInfo;
        }
        set { _itemInfo = value; }
    }

    public override string ToString()
    {
        string res = string.Empty;

        res += " itemTemplateId " + itemTemplateId;
        res += " itemObjectId " + itemObjectId;
        res += " itemCount " + itemCount;
        res += " itemDurability " + itemDurability;
        res += " isEquipped " + isEquipped;

        return res;
    }
}
