/*
 * Shows one award row after a delay, with its icon, amount, a prize sound and an entry animation.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Roulette
{
	public class PanelRouletteTakeTemplate : MonoBehaviour
	{
		public Animator anim;
		public Image imgIcon;
		public Text textCount;

		public void Set(ShopTemplateActionsItems item, float delay = 0)
		{
			// Hiding first cancels any Show still pending from an earlier Set, so a reused row
			// starts hidden and waits only for the new delay.
			Hide();
			ItemTemplate itemTemplate = ParseObjects.instance.items.GetTemplate(item.name);
			if (itemTemplate != null)
			{
				SetSprite(itemTemplate.GetIcon());
			}
			
			SetCount(item.amount);
			Invoke("Show", delay);
		}

		public void Set(ShopTemplateActionsMoney money, float delay = 0)
		{
			Hide();
			SetSprite(MyLoad.GetIcon(money.currency));
			SetCount(money.amount);
			Invoke("Show", delay);
		}

		public void Show()
		{
			// Clears pending invokes on this row, so a Show triggered early does not run a second
			// time.
			CancelInvoke();
			MenuSound.instance.PrizePlay();
			gameObject.SetActive(true);
			anim.Play("MoveFromScreen");
		}

		public void Hide()
		{
			CancelInvoke();
			gameObject.SetActive(false);
		}

		private void SetSprite(Sprite sp)
		{
			imgIcon.sprite = sp;
		}

		private void SetCount(int count)
		{
			textCount.text = count.ToString();
		}
	}
}
