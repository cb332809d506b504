/*
 * Shows one daily award as a sprite, choosing taken, then ready, then locked, in that order of
 * priority. Set binds the currency and index, which also form the PlayerPrefs key of the taken
 * flag, and then draws the sprite. The owning panel updates count and calls UpdateSprite again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Roulette
{
	// One daily award of a roulette: reached after day.count cracks in a day, taken once a day (kept in PlayerPrefs).
	public class PanelRouletteDayAward : MonoBehaviour
	{
		public Image imgState;
		public Text textCount;
		public Sprite spLock;
		public Sprite spReady;
		public Sprite spTaked;

		public int count;
		public RouletteAwardsDaily day;

		private Currency currency;
		private int index;
		private PanelRouletteDayAwardInfo awardInfo;

		public bool isTaked
		{
			get
			{
				// The key joins the prefix, the currency name and the index, so each currency
				// keeps its own flags, for example index 2 of GOLD.
				return PlayerPrefs.GetInt("RouletteDayTake" + currency.ToString() + index, 0) == 1;
			}
			set
			{
				PlayerPrefs.SetInt("RouletteDayTake" + currency.ToString() + index, value ? 1 : 0);
				// The flag is saved at once instead of waiting for the next prefs save.
				PlayerPrefs.Save();
			}
		}

		public void Set(Currency currency, int index, RouletteAwardsDaily day, PanelRouletteDayAwardInfo awardInfo)
		{
			this.currency = currency;
			this.index = index;
			this.day = day;
			this.awardInfo = awardInfo;
			textCount.text = day.count.ToString();
			gameObject.SetActive(true);
			UpdateSprite();
		}

		public void UpdateSprite()
		{
			// A taken award stays shown as taken even when count falls below day.count.
			if (isTaked)
			{
				imgState.sprite = spTaked;
			}
			else if (count >= day.count)
			{
				imgState.sprite = spReady;
			}
			else
			{
				imgState.sprite = spLock;
			}
		}

		public void Click()
		{
			awardInfo.Show(this);
		}
	}
}
