/*
 * Fills one row of the daily reward list with a name, icon and amount, for either an item looked
 * up by name or a currency, and clears the icon on hide.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Roulette
{
	public class PanelRouletteDayAwardInfoTemplate : MonoBehaviour
	{
		public Image imgIcon;
		public Text textName;
		public Text textCount;

		public virtual void Set(ShopTemplateActionsItems item)
		{
			// When no item template matches the name, the name and icon are left as they were and
			// only the amount is written.
			ItemTemplate itemTemplate = ParseObjects.instance.items.GetTemplate(item.name);
			if (itemTemplate != null)
			{
				SetName(itemTemplate.GetNameLocalization());
				SetIcon(itemTemplate.GetIcon());
			}
			
			textCount.text = item.amount.ToString();
			gameObject.SetActive(true);
		}

		public virtual void Set(ShopTemplateActionsMoney money)
		{
			SetName(Balance.GetNameLocalization(money.currency));
			SetIcon(MyLoad.GetIcon(money.currency));
			SetCount(money.amount);
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			SetIcon(null);
			gameObject.SetActive(false);
		}

		/// <summary>
		/// The icon, name and count fields may be left unassigned; these helpers skip a missing
		/// field instead of throwing.
		/// </summary>
		private void SetIcon(Sprite sp)
		{
			if (imgIcon != null)
			{
				imgIcon.sprite = sp;
			}
		}

		private void SetName(string txt)
		{
			if (textName != null)
			{
				textName.text = txt;
			}
		}

		private void SetCount(int count)
		{
			if (textCount != null)
			{
				textCount.text = count.ToString();
			}
		}
	}
}
