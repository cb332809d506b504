/*
 * Offer window for the pixel mode in-app purchase. It subscribes to purchase events in Start and
 * unsubscribes in OnDestroy, so a purchase is still handled while the window is inactive. BuyOffer
 * starts the purchase through MyIAP. On a matching purchase event the listener unlocks pixel mode,
 * shows the bundled rewards, logs analytics and closes the window. Update polls the store until a
 * localized price is available.
 */
using UnityEngine;
using UnityEngine.UI;
using Survival.Obritra;
using Survival.Interface.Game.Offer;

namespace Survival.Interface.Menu
{
    public class MenuOffer : MonoBehaviour
    {
        [SerializeField]
        private Text OfferCost;
        private bool isInit;

        void Start()
        {
            Events.instance.AddListener<EventBuyItem>(BuyItemListener);
        }

        void OnDestroy()
        {
            Events.instance.RemoveListener<EventBuyItem>(BuyItemListener);
        }

        public void BuyOffer()
        {
            MyIAP.instance.Buy("pixelarkmode");
        }

        private void BuyItemListener(EventBuyItem arg)
        {
            // Every purchase event reaches this listener, so events for other products are ignored
            // by product id.
            if (arg.name != "pixelarkmode")
            {
                return;
            }

            // PanelMenu.ChoosePixelType reads this flag; once it is set, that method opens pixel
            // mode instead of this offer.
            Balance.pixelMod = true;
            ShopTemplateActionsItems[] items = new ShopTemplateActionsItems[] { new ShopTemplateActionsItems("CrystallSword", 1, false) };
            ShopTemplateActionsMoney[] moneys = new ShopTemplateActionsMoney[] { new ShopTemplateActionsMoney("Gold", Currency.GOLD, 1000, false),
                new ShopTemplateActionsMoney("Crystall_egg", Currency.CRYSTAL_EGG, 300, false)};
            ShopTemplateActionsPet[] pets = new ShopTemplateActionsPet[] { new ShopTemplateActionsPet("Lion", NPCColorEnum.NORMAL, false) };
            // The bundle holds one item, two currency grants and one pet, paid in real money and
            // tagged with the offer as its source.
            RewardPanel.Instance.Show(items, moneys, pets, Currency.REAL, new ActionEntityWhereFromOffer() { Name = "pixelarkmode" });

            Analytics.BuyInapp("pixelarkmode");

            CloseOffer();
        }

        public void CloseOffer()
        {
            gameObject.SetActive(false);
        }

        private void Update()
        {
            // isInit stops polling after the first non-empty price; until then the loading text is
            // assigned again every frame.
            if (isInit == false)
            {
                string price = MyIAP.instance.GetLocalizedPriceString("pixelarkmode");
                if (price != string.Empty)
                {
                    isInit = true;
                    OfferCost.text = price;
                }
                else
                {
                    OfferCost.text = Localization.GetText("#Loading");
                }
            }
        }

    }
}
