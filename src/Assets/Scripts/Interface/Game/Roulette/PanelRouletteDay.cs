/*
 * Lays out one PanelRouletteDayAward for each daily entry and pushes the day's crack count to
 * those awards and to a progress bar. Set must run first, because it stores maxCount and binds the
 * children that UpdateData later refreshes. ResetIsTake clears the saved taken flag of every
 * pooled child, hidden ones included.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Roulette
{
	// Daily progress of an egg roulette: the cracks made today, and one award per "daily" entry of the roulette data.
	public class PanelRouletteDay : MonoBehaviour
	{
		public RectTransform panelContentRectTransform;
		public RectTransform panelTemplateRectTransform;
		public PanelRouletteDayAwardInfo awardInfo;
		public Slider sliderCount;
		public Text textCount;

		private int maxCount;

		private List<PanelRouletteDayAward> childObject = new List<PanelRouletteDayAward>();

		public void Set(Currency currency, RouletteAwardsTemplate award, int maxCount)
		{
			this.maxCount = maxCount;
			for (int i = 0; i < award.daily.Length; i++)
			{
				PanelRouletteDayAward dayAward = GetChild(i);
				dayAward.Set(currency, i, award.daily[i], awardInfo);
			}
			// Children beyond the current daily list, left over from a longer list, are hidden but
			// kept for reuse.
			for (int i = award.daily.Length; i < childObject.Count; i++)
			{
				childObject[i].gameObject.SetActive(false);
			}
		}

		public void ResetIsTake()
		{
			for (int i = 0; i < childObject.Count; i++)
			{
				childObject[i].isTaked = false;
			}
		}

		public void UpdateData(int count)
		{
			// The bar shows count divided by maxCount, clamped to 0..1, and shows 0 when maxCount
			// is 0. For example, 7 cracks with a maximum of 5 gives a full bar and the text 5/5.
			sliderCount.value = (maxCount > 0) ? Mathf.Clamp01((float)count / maxCount) : 0f;
			textCount.text = string.Format("{0}/{1}", Mathf.Min(count, maxCount), maxCount);
			for (int i = 0; i < childObject.Count; i++)
			{
				childObject[i].count = count;
				childObject[i].UpdateSprite();
			}
		}

		/// <summary>
		/// Clones the template until index i exists; the template must carry a
		/// PanelRouletteDayAward component.
		/// </summary>
		private PanelRouletteDayAward GetChild(int i)
		{
			while (i >= childObject.Count)
			{
				GameObject clone = Instantiate(panelTemplateRectTransform.gameObject);
				RectTransform rt = clone.GetComponent<RectTransform>();
				clone.SetActive(true);
				clone.name = "Item_" + childObject.Count;
				rt.SetParent(panelContentRectTransform);
				clone.transform.localScale = Vector3.one;
				PanelRouletteDayAward dayAward = clone.GetComponent<PanelRouletteDayAward>();
				childObject.Add(dayAward);
			}

			return childObject[i];
		}
	}
}
