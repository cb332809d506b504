/*
 * Lists the awards of one crack one at a time and hands control back to the egg when closed. Show
 * gives each row a delay equal to its index, with money rows first, and schedules the closing
 * fanfare for the total count. Hide hides every row, calls Take on the egg and deactivates the
 * panel.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Survival.Interface.Game.Roulette
{
	public class PanelRouletteTake : MonoBehaviour
	{
		public RectTransform panelContentRectTransform;
		public RectTransform panelTemplateRectTransform;

		private PanelRouletteEgg egg;

		private List<PanelRouletteTakeTemplate> childObject = new List<PanelRouletteTakeTemplate>();

		public void Show(PanelRouletteEgg egg, RouletteAwards awards)
		{
			this.egg = egg;

			int moneysCount = awards.moneys.Count;
			int itemsCount = awards.items.Count;
			int awardsCount = moneysCount + itemsCount;

			for (int i = 0; i < moneysCount; i++)
			{
				PanelRouletteTakeTemplate itemInfo = GetChild(i);
				// The index is also the delay in seconds, so row i appears i seconds after Show.
				itemInfo.Set(awards.moneys[i], i);
			}
			for (int i = 0; i < itemsCount; i++)
			{
				PanelRouletteTakeTemplate itemInfo = GetChild(i + moneysCount);
				itemInfo.Set(awards.items[i], i + moneysCount);
			}
			for (int i = awardsCount; i < childObject.Count; i++)
			{
				PanelRouletteTakeTemplate itemInfo = GetChild(i);
				itemInfo.Hide();
			}
			gameObject.SetActive(true);
			// With 3 moneys and 7 items, the rows appear from 0 to 9 seconds and the end fanfare
			// plays at 10.
			Invoke("AnimationEnd", awardsCount);
		}

		public void Hide()
		{
			for (int i = 0; i < childObject.Count; i++)
			{
				PanelRouletteTakeTemplate itemInfo = GetChild(i);
				itemInfo.Hide();
			}
			// Take is what grants the awards, so closing this panel hands them to the player.
			if(egg != null)
			{
				egg.Take();
			}
			gameObject.SetActive(false);
		}

		private void AnimationEnd()
		{
			MenuSound.instance.FanfaraEndPlay();
		}

		private PanelRouletteTakeTemplate GetChild(int i)
		{
			while (i >= childObject.Count)
			{
				GameObject clone = Instantiate(panelTemplateRectTransform.gameObject);
				RectTransform rt = clone.GetComponent<RectTransform>();
				clone.SetActive(true);
				clone.name = "Item_" + i;
				rt.SetParent(panelContentRectTransform);
				clone.transform.localScale = Vector3.one;
				PanelRouletteTakeTemplate itemInfo = clone.GetComponent<PanelRouletteTakeTemplate>();
				childObject.Add(itemInfo);
			}

			return childObject[i];
		}
	}
}
