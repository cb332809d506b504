/*
 * Shows the contents of one daily roulette reward in a pooled list and lets the player claim it.
 * Show stores the PanelRouletteDayAward, sizes the content area, fills money rows first and item
 * rows after them, and hides pooled rows left over from a larger earlier reward. BtnTakeClick
 * repeats the claim test that Show uses to pick the button text. When the day's required count is
 * reached and the reward is unclaimed, it grants items and money, records one get action per entry
 * plus one implement action, and closes; otherwise it only closes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Roulette
{
	public class PanelRouletteDayAwardInfo : MonoBehaviour
	{
		public RectTransform panelContentRectTransform;
		public RectTransform panelTemplateRectTransform;
		public Button btnTake;
		public Text textTake;

		/// <summary>
		/// Height of one row. The content height is this times the row count, so 2 moneys and 3
		/// items give 60 * 5 = 300.
		/// </summary>
		private const float TemplateHight = 60f;

		private PanelRouletteDayAward dayAward;

		/// <summary>
		/// Pool of row instances that GetChild creates on demand and that later Show calls reuse;
		/// it only grows.
		/// </summary>
		private List<PanelRouletteDayAwardInfoTemplate> childObject = new List<PanelRouletteDayAwardInfoTemplate>();

		public void Show(PanelRouletteDayAward dayAward)
		{
			this.dayAward = dayAward;
			// The button reads as a claim only when the stored count has reached the day's
			// required count and the reward has not been taken. For example, count 5 against a
			// requirement of 5 offers Take, while count 4 or an already taken reward offers Ok.
			if (dayAward.count >= dayAward.day.count && !dayAward.isTaked)
			{
				textTake.text = Localization.GetText("#Take");
			}
			else
			{
				textTake.text = Localization.GetText("#Ok");
			}
			gameObject.SetActive(true);
			int itemsCount = (dayAward.day != null) ? dayAward.day.add_item.Length : 0;
			int moneysCount = (dayAward.day != null) ? dayAward.day.add_money.Length : 0;
			panelContentRectTransform.sizeDelta = new Vector2(panelContentRectTransform.sizeDelta.x, TemplateHight * (itemsCount + moneysCount));
			// Money rows take indexes 0 to moneysCount-1 and item rows start at moneysCount, so
			// both loops share one pool without overlapping.
			for (int i = 0; i < moneysCount; i++)
			{
				PanelRouletteDayAwardInfoTemplate itemInfo = GetChild(i);
				itemInfo.Set(dayAward.day.add_money[i]);
			}
			for (int i = 0; i < itemsCount; i++)
			{
				PanelRouletteDayAwardInfoTemplate itemInfo = GetChild(i + moneysCount);
				itemInfo.Set(dayAward.day.add_item[i]);
			}
			// Rows past the current total stay in the pool but are hidden.
			for (int i = itemsCount + moneysCount; i < childObject.Count; i++)
			{
				PanelRouletteDayAwardInfoTemplate itemInfo = GetChild(i);
				itemInfo.Hide();
			}
		}

		public void Hide()
		{
			for (int i = 0; i < childObject.Count; i++)
			{
				PanelRouletteDayAwardInfoTemplate itemInfo = GetChild(i);
				itemInfo.Hide();
			}
			gameObject.SetActive(false);
			// The rows drop their icon sprites first, so this panel no longer holds those sprites
			// when unused assets are unloaded.
			Resources.UnloadUnusedAssets();
		}

		public void BtnTakeClick()
		{
			if (dayAward.count >= dayAward.day.count && !dayAward.isTaked)
			{
				// The flag is set before anything is granted, so a repeated click fails the test
				// above and only closes the panel.
				dayAward.isTaked = true;
				MyPlayer.instance.AddItem(dayAward.day.add_item);
				foreach (var item in dayAward.day.add_item)
				{
					var atomicGet = new Obritra.AtomicGet
					{
						Position = new Obritra.Coordinate
						{
							X = SceneIsland.instance.player.position.x,
							Z = SceneIsland.instance.player.position.z
						},
						Time = MyNetworkTime.Instance.GetTimeUTC(),
						What = new Obritra.ActionEntityWhatItem
						{
							Name = item.name,
							Subtype = item.itemInfo.type,
							Amount = item.amount
						},
						From = new Obritra.ActionEntityWhereFromDailyReward
						{
							Name = "RouletteDailyReward"
						}
					};

					Obritra.AtomicActionChecker.AddAction(atomicGet);
				}
				foreach (var money in dayAward.day.add_money)
				{
					var atomicGet = new Obritra.AtomicGet
					{
						Position = new Obritra.Coordinate
						{
							X = SceneIsland.instance.player.position.x,
							Z = SceneIsland.instance.player.position.z
						},
						Time = MyNetworkTime.Instance.GetTimeUTC(),
						What = new Obritra.ActionEntityWhatCurrency
						{
							Name = money.name,
							Amount = money.amount
						},
						From = new Obritra.ActionEntityWhereFromDailyReward
						{
							Name = "RouletteDailyReward"
						}
					};

					Obritra.AtomicActionChecker.AddAction(atomicGet);
				}
				// Money reaches the balance after the per-entry get actions are recorded; the
				// items were already added to the player above.
				Balance.Add(dayAward.day.add_money);
				dayAward.UpdateSprite();
				// A single implement action with amount 1 marks the claim itself, apart from the
				// per-entry get actions.
				Obritra.AtomicActionChecker.AddAction(
					new Obritra.AtomicImplement
					{
						Position = new Obritra.Coordinate
						{
							X = SceneIsland.instance.player.position.x,
							Z = SceneIsland.instance.player.position.z
						},
						Time = MyNetworkTime.Instance.GetTimeUTC(),
						What = new Obritra.ActionEntityWhatDailyReward
						{
							Amount = 1
						}
					}
				);
				Hide();
			}
			else
			{
				Hide();
			}
		}

		private PanelRouletteDayAwardInfoTemplate GetChild(int i)
		{
			// Creates template clones until index i exists. Asking for index 4 with an empty pool
			// creates five rows, Item_0 through Item_4, each parented under the content area at
			// unit scale.
			while (i >= childObject.Count)
			{
				GameObject clone = Instantiate(panelTemplateRectTransform.gameObject);
				RectTransform rt = clone.GetComponent<RectTransform>();
				clone.SetActive(true);
				clone.name = "Item_" + i;
				rt.SetParent(panelContentRectTransform);
				clone.transform.localScale = Vector3.one;
				PanelRouletteDayAwardInfoTemplate itemInfo = clone.GetComponent<PanelRouletteDayAwardInfoTemplate>();
				childObject.Add(itemInfo);
			}

			return childObject[i];
		}
	}
}
