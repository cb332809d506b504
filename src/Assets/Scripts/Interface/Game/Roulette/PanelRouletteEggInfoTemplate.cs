/*
 * Sets one icon in the egg info grid, from an item template or a currency, and toggles the special
 * marker.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Roulette
{
	public class PanelRouletteEggInfoTemplate : MonoBehaviour
	{
		public Image imgIcon;
		public GameObject Special;

		public void Set(RouletteAwardsItems item)
		{
			ItemTemplate itemTemplate = ParseObjects.instance.items.GetTemplate(item.name);
			// An unknown item name leaves the image with no sprite.
			imgIcon.sprite = itemTemplate != null ? itemTemplate.GetIcon() : null;
			Special.SetActive(item.special);
			gameObject.SetActive(true);
		}

		public void Set(RouletteAwardsMoney money)
		{
			imgIcon.sprite = MyLoad.GetIcon(money.currency);
			Special.SetActive(money.special);
			gameObject.SetActive(true);
		}

		public void Set(ShopTemplateActionsMoney money)
		{
			imgIcon.sprite = MyLoad.GetIcon(money.currency);
			// Entries that come from a shop template are never marked special.
			Special.SetActive(false);
			gameObject.SetActive(true);
		}

		public void Set(ShopTemplateActionsItems item)
		{
			ItemTemplate itemTemplate = ParseObjects.instance.items.GetTemplate(item.name);
			imgIcon.sprite = itemTemplate != null ? itemTemplate.GetIcon() : null;
			Special.SetActive(false);
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			// Clearing the sprite on hide drops this row's reference to it before the panel
			// unloads unused assets.
			imgIcon.sprite = null;
			gameObject.SetActive(false);
		}
	}
}
