/*
 * In-game fast bar that mirrors the player's fastItems array. Load fills slot i from the item
 * whose object id is stored at index i, or empties it when that id is 0. GetItemTransformById
 * returns the icon of the first slot holding an item with the given type id, or null.
 * fastInventoryslot needs at least as many entries as fastItems.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Inventory
{
    public class PanelInventoryFast : MonoBehaviour
    {
        public PanelFastInventorySlot[] fastInventoryslot;

        public Transform GetItemTransformById(int id)
        {
            foreach (var slot in fastInventoryslot)
            {
                if (slot.itemTemplate == null) continue;
                if (id == slot.itemTemplate.itemInfo.itemId)
                {
                    return slot.imgIcon.transform;
                }
            }
            return null;
        }

        public void Load()
        {
            for (int i = 0; i < MyPlayer.instance.fastItems.Length; i++)
            {
                int objectId = MyPlayer.instance.fastItems[i];
                if (objectId != 0)
                {
                    fastInventoryslot[i].SetItem(MyPlayer.instance.items.GetItemById(objectId));
                }
                else
                {
                    fastInventoryslot[i].HideIcon();
                }
            }
        }
    }
}
