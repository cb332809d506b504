/*
 * Two-sided chest screen: the left side lists the player's inventory and the right side the
 * contents of chest id. Init must be called for the panel to hear EventPlayerChestOpen, which
 * stores the chest id and shows the panel; enabling the panel redraws both sides. ToChest and
 * ToInventory move one item record between the sides and redraw after each move.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.PlayerChest
{
    public class PanelPlayerChest : MonoBehaviour
    {
        public PanelPlayerChestLeft left;
        public PanelPlayerChestRight right;
        public int id;

        public void Init()
        {
            Events.instance.AddListener<EventPlayerChestOpen>(ListenerPlayerChestOpen);
        }

        void OnDestroy()
        {
            Events.instance.RemoveListener<EventPlayerChestOpen>(ListenerPlayerChestOpen);
        }

        void ListenerPlayerChestOpen(EventPlayerChestOpen arg)
        {
            // id is set before Show because activating the object runs OnEnable, which reads it.
            id = arg.id;
            Show();
        }

        void OnEnable()
        {
            ShowItems();
        }

        void ShowItems()
        {
            left.ShowItems();
            right.ShowItems(id);
        }

        public void Hide()
        {
            left.HideChild();
            right.HideChild();
            // fullMenu is raised by Show and lowered here, so the two must stay paired.
            MApplication.fullMenu = false;
            gameObject.SetActive(false);
            WorldEvents.LootClose();
        }

        public void Show()
        {
            MApplication.fullMenu = true;
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Checks chest capacity first and does nothing if the item does not fit; otherwise it adds
        /// to the chest before deleting from the inventory.
        /// </summary>
        public void ToChest(PlayerItemsTemplate item)
        {
            SavePlayerItems itemSave = item.ItemFoSave();
            if (!MyPlayer.instance.playerChest.CheckAdd(id, itemSave))
            {
                return;
            }
            MyPlayer.instance.playerChest.Add(id, itemSave);
            MyPlayer.instance.DeleteItem(item);
            ShowItems();
        }

        /// <summary>
        /// Nothing moves when the inventory cannot take the full count.
        /// </summary>
        public void ToInventory(SavePlayerItems item)
        {
            if (!MyPlayer.instance.CheckAddItem(item.itemTemplateId, item.itemCount))
            {
                return;
            }

            MyPlayer.instance.AddItem(item, false);

            // Each withdrawal is recorded as a get action at the player's x and z position, with
            // the item's name, type and amount and Chest as its source.
            Survival.Obritra.AtomicActionChecker.AddAction(new Survival.Obritra.AtomicGet
            {
                Position = new Survival.Obritra.Coordinate
                {
                    X = SceneIsland.instance.player.position.x,
                    Z = SceneIsland.instance.player.position.z
                },
                Time = MyNetworkTime.Instance.GetTimeUTC(),
                What = new Survival.Obritra.ActionEntityWhatItem
                {
                    Name = item.itemInfo.itemName,
                    Subtype = item.itemInfo.type,
                    Amount = item.itemCount
                },
                From = new Survival.Obritra.ActionEntityWhereFromTake
                {
                    Name = "Chest"
                }
            });

            MyPlayer.instance.playerChest.Delete(id, item);
            ShowItems();
        }
    }
}
