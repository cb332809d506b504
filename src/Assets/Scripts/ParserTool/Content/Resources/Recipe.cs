/*
 * Loads recipe templates from a Unity Resources text asset and answers lookups: by recipe name, by
 * tab type and craft place, or by an item used as an ingredient. Each template resolves its item
 * data and icon lazily on first use and caches them.
 */
using System;
using UnityEngine;
using Survival.Interface.Game;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlType("recipe_templates")]
public class RecipeCollection
{
    [XmlElement("recipe_template")]
    public RecipeTemplate[] Recipes;

    /// <summary>
    /// For these tab types the recipe list ignores the craft place.
    /// </summary>
    static public string[] types = new string[] { "Resources", "Weapon", "Buildings", "Clothes", "Other" };

    public static RecipeCollection LoadFromTextAsset(string path)
    {
        TextAsset txt = Resources.Load<TextAsset>(path);
        XmlSerializer ser = new XmlSerializer(typeof(RecipeCollection), new XmlRootAttribute("recipe_templates"));

        return ser.Deserialize(new StringReader(txt.text)) as RecipeCollection;
    }

    public RecipeTemplate GetRecipe(string name)
    {
        // Matches when the culture-sensitive CompareTo returns 0. The first match in file order
        // wins, and null is returned when none matches.
        return Array.Find(Recipes, r => r.recipe_name.CompareTo(name) == 0);
    }

    public List<RecipeTemplate> GetRecipeTemplate(string craft_place, string type)
    {
        bool onlyType = IsStaticTypes(type);

        var data = new List<RecipeTemplate>();

        foreach (RecipeTemplate rt in Recipes)
        {
            // The type must always match, and the craft place must also match unless the type is
            // in the static list. For example, "Weapon" returns weapon recipes from any craft
            // place.
            if (rt.type == type && (onlyType || rt.craft_place == craft_place))
                data.Add(rt);
        }

        return data;
    }

    /// <summary>
    /// Performs the same name lookup as GetRecipe.
    /// </summary>
    public RecipeTemplate FindItemIdInRecipe(string name)
    {
        return Array.Find(Recipes, r => r.recipe_name.CompareTo(name) == 0);
    }

    /// <summary>
    /// Returns the first recipe, in file order, that lists the item among its ingredients, or null
    /// when no recipe uses it.
    /// </summary>
    public RecipeTemplate FindItemIdInIngredients(string name)
    {
        foreach (RecipeTemplate rt in Recipes)
        {
            foreach (Ingredients ingredient in rt.ingredient)
            {
                if (ingredient.item_name.CompareTo(name) == 0)
                {
                    return rt;
                }
            }
        }

        return null;
    }

    public static bool IsStaticTypes(string type)
    {

        foreach (var t in types)
        {
            if (t.CompareTo(type) == 0)
                return true;
        }
        return false;
    }

    public void PrintArray()
    {
        Debug.Log("ItemCollection Count:" + Recipes.Length);
        foreach (var recipe in Recipes)
        {
            string str = string.Empty;
            str += " recipe_name " + recipe.recipe_name;
            str += " product_item_count " + recipe.product_item_count;
            str += " ingredient " + recipe.ingredient.Length;
            Debug.Log(str);
        }
    }
}

[Serializable]
[XmlType("recipe_template")]
public class RecipeTemplate
{
    [XmlAttribute("name")]
    public string recipe_name;

    /// <summary>
    /// The initializers stand when the attribute is absent, so a count defaults to 1 and a craft
    /// place to an empty string.
    /// </summary>
    [XmlAttribute("product_item_count")]
    public int product_item_count = 1;

    [XmlAttribute("type_tabs")]
    public string type;

    [XmlAttribute("craft_place")]
    public string craft_place = string.Empty;

    [XmlElement("ingredient")]
    public Ingredients[] ingredient;

    [NonSerialized]
    private ItemTemplate _itemInfo = null;
    private Sprite _icon = null;

    public ItemTemplate itemInfo
    {
        get
        {
            // A null lookup result is not cached, so the next read queries the item collection
            // again.
            if (_itemInfo == null)
            {
                _itemInfo = ParseObjects.instance.items.GetTemplate(this.recipe_name);
            }
            return _itemInfo;
        }
        set
        {
            _itemInfo = value;
        }
    }

    public Sprite GetIcon()
    {
        // The icon is loaded on the first call and reused after that. A null result leads to
        // another load on the next call.
        return _icon == null ? _icon = MyLoad.GetIcon(this.recipe_name, false) : _icon;
    }
}


[XmlType("ingredient")]
public class Ingredients
{
    [XmlAttribute("item_name")]
    public string item_name;

    [XmlAttribute("item_count")]
    public int item_count;
}
