/*
 * Runs a real-time countdown that reveals the chest button. Opening the chest draws a single item
 * or money award and hands it to RewardPanel. OpenChest then restarts the timer, which hides the
 * button again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Survival.Interface.Game.Offer;
using Survival.Obritra;
using UnityEngine;

namespace Survival.Interface.RewardedChest
{
	// The rewarded chest: a while after the timer starts its button shows; opening it takes a rewarded video
	// and gives one award drawn by weight from data/rewardChestAward.
	public class RewardedVideoChecker : MonoBehaviour
	{
		public static RewardedVideoChecker Instance;

		public GameObject ChestButton;
		public float ChestDelay = 300f;

		private void Awake()
		{
			Instance = this;
		}

		public void StartChestTimer()
		{
			// Stopping first keeps only one pending timer, so repeated calls restart the delay
			// instead of stacking.
			StopAllCoroutines();
			ChestButton.SetActive(false);
			StartCoroutine(ChestTimer());
		}

		private IEnumerator ChestTimer()
		{
			// The realtime wait keeps counting while Time.timeScale is 0.
			yield return new WaitForSecondsRealtime(ChestDelay);
			ChestButton.SetActive(true);
		}

		public void OpenChest()
		{
			// If the video cannot be shown, nothing is granted and the button stays visible.
			if (!MyAppodeal.showRewardedVideo("RewardedChest"))
			{
				WorldEvents.VideoNotLoad();
				return;
			}
			ParachuteAwards awards = ParseObjects.instance.RewardChest.Awards.Find(x => x.Name == ParachuteAwardType.Egg);
			List<ParachuteRewardItem> rewardItems = awards.RewardItems ?? new List<ParachuteRewardItem>();
			List<ParachuteRewardMoney> rewardMoneys = awards.RewardMoneys ?? new List<ParachuteRewardMoney>();
			ShopTemplateActionsItems[] items = new ShopTemplateActionsItems[0];
			ShopTemplateActionsMoney[] money = new ShopTemplateActionsMoney[0];
			// roll lies in [0, total weight). Weights are subtracted in order, items before money,
			// and the entry that takes roll below zero wins. For example, with item weights 3 and
			// 2 and money weight 5, roll 6 passes both items (6-3-2=1) and picks the money.
			int roll = Random.Range(0, rewardItems.Sum(x => x.weight) + rewardMoneys.Sum(x => x.weight));
			foreach (ParachuteRewardItem item in rewardItems)
			{
				roll -= item.weight;
				if (roll < 0)
				{
					items = new[] { new ShopTemplateActionsItems(item.name, item.amount) };
					break;
				}
			}
			foreach (ParachuteRewardMoney reward in rewardMoneys)
			{
				// A won item leaves roll negative, so the money loop stops at once.
				if (roll < 0)
				{
					break;
				}
				roll -= reward.weight;
				if (roll < 0)
				{
					money = new[] { new ShopTemplateActionsMoney(reward.currency.ToString(), reward.currency, reward.amount) };
				}
			}
			RewardPanel.Instance.Show(items, money, null, Currency.ADS, new ActionEntityWhereFromTake { Name = "RewardedChest" });
			StartChestTimer();
		}
	}
}
