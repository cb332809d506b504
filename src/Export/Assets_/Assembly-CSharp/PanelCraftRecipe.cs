/*
 * Supplies the recipe grid as pages of up to 20 recipes. Each page object is cloned from a
 * template the first time its key is needed and cached in a dictionary. ShowItems records the
 * current key, creates the page if needed, activates only that page and copies its first/last
 * flags for the pager buttons. SelectOnPage and UpdatePage act on the current key, so ShowItems
 * must have run before them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Survival.Interface.Game.Craft
{
    public class PanelCraftRecipe : MonoBehaviour
    {
        const byte ITEM_ON_PAGE = 20;
        public RectTransform panelCraftPageTemplate;
        public bool isFirst;
        public bool isLast;

        string selectType;
        byte page;
        string key;
        Dictionary<string, PanelCraftPage> dict = new Dictionary<string, PanelCraftPage>();
        string craft_place = string.Empty;

        public void ShowItems(string craft_place, string selectType, byte page)
        {
            this.craft_place = craft_place;
            this.selectType = selectType;
            this.page = page;

            // The key joins craft place, type and page number as text, so each combination gets
            // its own cached page object.
            key = this.craft_place + this.selectType + this.page;

            if (!dict.ContainsKey(key))
            {
                CreateNewPage(this.craft_place, this.selectType, this.page, key);
            }

            ShowPage();
        }

        void ShowPage()
        {
            foreach (string key in dict.Keys)
            {
                dict[key].SetActive(key.CompareTo(this.key) == 0);
            }

            isFirst = dict[key].isFirst;
            isLast = dict[key].isLast;
        }

        /// <summary>
        /// Can create and cache a page without showing it. PanelCraft uses this to search several
        /// pages for a recipe.
        /// </summary>
        public bool FindOnPage(string craft_place, string selectType, byte page, string recipe_name)
        {
            string key = craft_place + selectType + page;

            if (!dict.ContainsKey(key))
            {
                CreateNewPage(craft_place, selectType, page, key);
            }

            return dict[key].FindOnPage(recipe_name);
        }

        public void SelectOnPage(string recipe_name)
        {
            dict[key].SelectOnPage(recipe_name);
        }

        void CreateNewPage(string craft_place, string selectType, byte page, string key)
        {
            List<RecipeTemplate> listItems = new List<RecipeTemplate>();
            List<RecipeTemplate> allRecipes = ParseObjects.instance.recipes.GetRecipeTemplate(craft_place, selectType);

            // The page takes the slice [start, start+20). With 45 recipes, page 2 starts at 40 and
            // gets 5, and it is last because 45 ≤ 60. Page 3 would start at 60, giving -15, so the
            // loop adds nothing and the page is empty.
            int start = page * ITEM_ON_PAGE;
            int toCount = Mathf.Min(start + ITEM_ON_PAGE, allRecipes.Count);
            toCount -= start;

            for (int i = 0; i < toCount; i++)
            {
                listItems.Add(allRecipes[start + i]);
            }

            GameObject _go = Instantiate(panelCraftPageTemplate.gameObject);
            _go.name = key;
            RectTransform _rectTransform = _go.GetComponent<RectTransform>();
            // The clone takes the template's parent, scale, size and anchored position, so it sits
            // exactly where the template does.
            _rectTransform.SetParent(panelCraftPageTemplate.transform.parent);
            _rectTransform.localScale = panelCraftPageTemplate.localScale;
            _rectTransform.sizeDelta = panelCraftPageTemplate.sizeDelta;
            _rectTransform.anchoredPosition = panelCraftPageTemplate.anchoredPosition;
            PanelCraftPage panelPage = _go.GetComponent<PanelCraftPage>();

            bool _isFirst = page == 0;
            bool _isLast = allRecipes.Count <= start + ITEM_ON_PAGE;
            panelPage.SetSelectItem(listItems, _isFirst, _isLast);
            dict.Add(key, panelPage);
        }

        public void UpdatePage()
        {
            dict[key].UpdateItem();
        }
    }
}
