/*
 * Applies a batch of item, money and pet rewards to the player and shows one icon-and-amount slot
 * for each reward. Show first turns null arrays into empty ones and grants everything. It then
 * fills slots in a fixed order, items first, then money, then pets, and logs each reward through
 * LogGet. SetChild creates slots lazily from the template and reuses them on later calls, and Show
 * hides any slots left over from earlier calls. Init must run before RewardPanel.Instance is read,
 * and Hide leaves the canvas on while the offer-buy panel is still open.
 */
using System.Collections.Generic;
using Survival.Obritra;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Offer
{
    // Grants rewards (items, money, pets) and shows them; every reward is logged as an AtomicGet from its source.
    public class RewardPanel : MonoBehaviour
    {
        public static RewardPanel Instance;

        public RectTransform panelContentRectTransform;
        public RectTransform panelTemplateRectTransform;

        private readonly List<GameObject> childObject = new List<GameObject>();
        private bool isShown;

        public void Init()
        {
            Instance = this;
            // The panel is deactivated only if Show has not run yet, so a later Init does not
            // close a panel that is already showing.
            if (!isShown)
            {
                gameObject.SetActive(false);
            }
        }

        public void Show(ShopTemplateActionsItems[] items, ShopTemplateActionsMoney[] money, ShopTemplateActionsPet[] pets,
            Currency currency, ActionEntityWhereFrom from)
        {
            // Null arrays become empty, so the grant calls and the three loops below never see
            // null.
            items = items ?? new ShopTemplateActionsItems[0];
            money = money ?? new ShopTemplateActionsMoney[0];
            pets = pets ?? new ShopTemplateActionsPet[0];

            MyPlayer.instance.AddItem(items);
            Balance.Add(money);
            MyPlayer.instance.petCollection.Buy(pets);

            // count is the next slot index and is shared by all three loops. For example, 2 items
            // and 1 pet fill slots 0, 1 and 2.
            int count = 0;
            foreach (ShopTemplateActionsItems item in items)
            {
                ItemTemplate template = item.itemInfo;
                // An item without a template still takes a slot, with a null sprite and a None
                // subtype.
                SetChild(count++, template != null ? template.GetIcon() : null, item.amount);
                LogGet(new ActionEntityWhatItem
                {
                    Name = item.name,
                    Subtype = template != null ? template.type : WeaponType.None,
                    Amount = item.amount
                }, from);
            }
            foreach (ShopTemplateActionsMoney m in money)
            {
                SetChild(count++, MyLoad.GetIcon(m.currency), m.amount);
                LogGet(new ActionEntityWhatCurrency { Name = m.name, Subtype = m.currency, Amount = m.amount }, from);
            }
            foreach (ShopTemplateActionsPet pet in pets)
            {
                NPCTemplate template = ParseObjects.instance.npcs.GetTemplateByName(pet.name);
                // Pets always show and log an amount of 1, and their icon comes from the NPC
                // template found by the pet's name.
                SetChild(count++, template != null ? template.GetIcon() : null, 1);
                LogGet(new ActionEntityWhatDino { Name = pet.name, Amount = 1 }, from);
            }
            // Slots from an earlier, larger reward are turned off. For example, with 5 slots
            // pooled and count 3, slots 3 and 4 are hidden.
            for (int i = count; i < childObject.Count; i++)
            {
                childObject[i].SetActive(false);
            }

            isShown = true;
            CanvasSwitcher.SwitchOnCanvas(transform.root.GetComponent<Canvas>(), null);
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            // The root canvas is shared with PanelOfferBuy, so it is switched off only when that
            // panel is missing or inactive.
            if (PanelOfferBuy.Instance == null || !PanelOfferBuy.Instance.gameObject.activeSelf)
            {
                CanvasSwitcher.SwitchOffCanvas(transform.root.GetComponent<Canvas>());
            }
        }

        private static void LogGet(ActionEntityWhat what, ActionEntityWhereFrom from)
        {
            // Outside the island scene there is no player position, so the reward is granted but
            // not logged.
            if (SceneIsland.instance == null)
            {
                return;
            }
            AtomicActionChecker.AddAction(new AtomicGet
            {
                Position = new Coordinate
                {
                    X = SceneIsland.instance.player.position.x,
                    Z = SceneIsland.instance.player.position.z
                },
                Time = MyNetworkTime.Instance.GetTimeUTC(),
                What = what,
                From = from
            });
        }

        /// <summary>
        /// Grows the pool up to index i and then fills that slot. Show passes consecutive indices,
        /// so at most one clone is made per call.
        /// </summary>
        private void SetChild(int i, Sprite icon, int amount)
        {
            while (i >= childObject.Count)
            {
                GameObject child = Instantiate(panelTemplateRectTransform.gameObject);
                child.name = "Reward_" + childObject.Count;
                child.GetComponent<RectTransform>().SetParent(panelContentRectTransform);
                // SetParent keeps the world transform by default, so the local scale is reset to
                // one afterwards.
                child.transform.localScale = Vector3.one;
                childObject.Add(child);
            }
            GameObject slot = childObject[i];
            slot.SetActive(true);
            // includeInactive is true, so the Image and Text are found even under inactive
            // children of the slot.
            Image image = slot.GetComponentInChildren<Image>(true);
            if (image != null)
            {
                image.sprite = icon;
            }
            Text text = slot.GetComponentInChildren<Text>(true);
            if (text != null)
            {
                text.text = amount.ToString();
            }
        }
    }
}
