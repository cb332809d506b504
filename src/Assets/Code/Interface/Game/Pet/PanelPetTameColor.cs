/*
 * One color swatch inside PanelPetTame. Set reads the template's color at colorIndex, shows its
 * skin, marks it when it equals the previewed color, and shows the price only while the color is
 * unbought. Click hands the stored color back to PanelPetTame.SetColor, which redraws every
 * swatch.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Pet
{
    public class PanelPetTameColor : MonoBehaviour
    {
        public PanelPetTame panelPetTame;

        public Image imgIcon;
        public Image imgIconCurrency;
        public Text textCost;
        public GameObject selectIcon;
        private bool isBuy;
        private NPCColorEnum color;

        public void Set(NPCTemplate npc, int colorIndex, NPCColorEnum petColor)
        {
            gameObject.SetActive(true);
            // colorIndex must be below npc.tame.colors.Length; callers pass indices from that
            // range.
            NPCTemplateTameColor tamecolor = npc.tame.colors[colorIndex];
            color = tamecolor.color;
            isBuy = MyPlayer.instance.petCollection.isBuyColor(npc.name, color);
            imgIcon.sprite = npc.GetColorSkin(tamecolor.color);
            selectIcon.SetActive(color == petColor);
            if (!isBuy)
            {
                imgIconCurrency.gameObject.SetActive(true);
                textCost.gameObject.SetActive(true);
                textCost.text = tamecolor.cost.ToString();
            }
            else
            {
                imgIconCurrency.gameObject.SetActive(false);
                textCost.gameObject.SetActive(false);
            }
        }

        public void UpdateColor(NPCColorEnum petColor)
        {
            selectIcon.SetActive(color == petColor);
        }

        public void Click()
        {
            panelPetTame.SetColor(color);
        }

        /// <summary>
        /// Clearing the sprite drops the reference while the swatch sits hidden in the pool.
        /// </summary>
        public void Hide()
        {
            imgIcon.sprite = null;
            gameObject.SetActive(false);
        }

    }
}
