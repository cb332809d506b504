/*
 * Shows a not-enough-currency prompt that can send the player to the shop. PanelShow remembers the
 * currency and picks a localized message for gold or crystal eggs. SwitchToShop uses the
 * remembered currency to preselect the matching shop category, hides this prompt and the offer
 * panel, and opens the shop tab.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Offer {
    public class GoToShop : MonoBehaviour
    {
        public Text MsgText;
        public GameObject PanelOffer;
        private Currency _currentCurr;


        public void PanelShow(Currency curr)
        {
            _currentCurr = curr;
            // Any other currency leaves the message text as it was.
            switch (curr) {
                case Currency.GOLD:
                MsgText.text = Localization.GetText("#NotEnoughGold");
                break;

                case Currency.CRYSTAL_EGG:
                MsgText.text = Localization.GetText("#NotEnoughCrystalEggs");
                break;
            }
            gameObject.SetActive(true);
        }

        public void SwitchToShop()
        {
            switch (_currentCurr) {
                case Currency.GOLD:
                    SceneOption.instance.panelShop.SetSelectType(ShopItemType.GOLD);
                    break;

                case Currency.CRYSTAL_EGG:
                    SceneOption.instance.panelShop.SetSelectType(ShopItemType.EGG);
                    break;
            }
            PanelOffer.SetActive(false);
            gameObject.SetActive(false);

            SceneOption.instance.panelOption.ShowGroup(OptionTabs.Shop);
        }

        public void PanelHide()
        {
            gameObject.SetActive(false);
            Canvas.ForceUpdateCanvases();
        }
    }
}
