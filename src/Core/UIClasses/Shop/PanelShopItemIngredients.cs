/*
 * Lists a template's ingredients as pooled rows of PanelShopItemIngredientTemplate. Content height
 * is 60 per ingredient, so 3 ingredients give 180. A null template gives 0 rows and hides every
 * pooled row.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Survival.Interface.Game.Shop
{
    public class PanelShopItemIngredients : MonoBehaviour
    {
        private const float TemplateHight = 60f;

        public RectTransform panelContentRectTransform;
        public RectTransform panelTemplateRectTransform;

        private ShopTemplate selectTemplate;
        private readonly List<PanelShopItemIngredientTemplate> childObject = new List<PanelShopItemIngredientTemplate>();

        public void SetTemplate(ShopTemplate template)
        {
            gameObject.SetActive(true);
            selectTemplate = template;
            SetChild();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private void SetChild()
        {
            var count = selectTemplate != null ? selectTemplate.items.Length : 0;

            panelContentRectTransform.sizeDelta = new Vector2(panelContentRectTransform.sizeDelta.x, TemplateHight * count);
            for (int i = 0; i < count; i++)
            {
                PanelShopItemIngredientTemplate slot = GetChild(i);
                slot.SetIngredient(selectTemplate.items[i]);
            }
            for (int i = count; i < childObject.Count; i++)
            {
                PanelShopItemIngredientTemplate slot = GetChild(i);
                slot.Hide();
            }
        }

        /// <summary>
        /// Clones the row template until index i exists, parents each clone to the content and
        /// resets its scale. The pool never shrinks, and surplus rows are hidden in SetChild.
        /// </summary>
        private PanelShopItemIngredientTemplate GetChild(int i)
        {
            while (i >= childObject.Count)
            {
                GameObject child = Instantiate(panelTemplateRectTransform.gameObject);
                var rt = child.GetComponent<RectTransform>();
                child.SetActive(true);
                child.name = "Item_" + i;
                rt.SetParent(panelContentRectTransform);
                child.transform.localScale = Vector3.one;
                var panelTemplate = child.GetComponent<PanelShopItemIngredientTemplate>();
                childObject.Add(panelTemplate);
            }
            return childObject[i];
        }
    }
}
