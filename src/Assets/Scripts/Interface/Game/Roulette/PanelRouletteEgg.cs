/*
 * Runs an egg-cracking roulette for one currency: it spends that currency on one or ten cracks,
 * rolls awards, plays the crash animation and hands the result to the reward and take panels.
 * Per-currency state lives in PlayerPrefs as a crack counter, which feeds the daily award panel,
 * and the time when that counter next resets. A crack stores the rolled awards in crashAwards and
 * starts WaitAndShow, which re-enables the buttons after the animation. Take later grants those
 * same awards and records them. Init has to run before any crack, and OnEnable calls it each time
 * the panel appears.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using BelnoFen.Utility;
using Survival.Interface.Game.Offer;

namespace Survival.Interface.Game.Roulette
{
	public class PanelRouletteEgg : MonoBehaviour
	{
		/// <summary>
		/// Length of the counter period in seconds, 86400.
		/// </summary>
		private const int ROULETTE_DAY = 3600 * 24;
		private const int COUNT_1 = 1;
		private const int COUNT_2 = 10;
		/// <summary>
		/// Seconds WaitAndShow waits before showing rewards and re-enabling the buttons.
		/// </summary>
		private const float ANIM_TIME = 3f;

		public Currency currency;
		public PanelRoulette panelRoulette;
		public PanelRouletteDay dayAward;
		public PanelRouletteTake panelTake;
		public PanelRouletteEggInfo eggInfo;
		public Text textGoldCost1;
		public Text textGoldCost10;

		private Animator anim;
		private bool isInit = false;
		private int maxCount;
		private RouletteAwardsTemplate award;

		/// <summary>
		/// Awards rolled by the latest crack, kept until Take grants them.
		/// </summary>
		private RouletteAwards crashAwards;

		/// <summary>
		/// Eggs cracked in the current period. It is stored per currency under a key ending in the
		/// currency name, and each write saves PlayerPrefs at once.
		/// </summary>
		private int count
		{
			get
			{
				return PlayerPrefs.GetInt("RouletteCount" + currency.ToString(), 0);
			}
			set
			{
				PlayerPrefs.SetInt("RouletteCount" + currency.ToString(), value);
				PlayerPrefs.Save();
			}
		}

		/// <summary>
		/// Time in seconds when the counter next resets, also stored per currency.
		/// </summary>
		private long rouletteTime
		{
			get
			{
				return PlayerPrefsX.GetLong("NextRouletteTime" + currency.ToString(), 0);
			}
			set
			{
				PlayerPrefsX.SetLong("NextRouletteTime" + currency.ToString(), value);
				PlayerPrefs.Save();
			}
		}

		/// <summary>
		/// Setting the time to 0 makes UpdateRouletteTime treat the period as expired right away.
		/// </summary>
		[ContextMenu("Reset Roulette Time")]
		public void ResetRouletteTime()
		{
			rouletteTime = 0L;
			UpdateRouletteTime();
		}

		/// <summary>
		/// Runs once per component even though OnEnable calls it on every show. It loads this
		/// currency's award table, the daily maximum and both prices.
		/// </summary>
		private void Init()
		{
			if (isInit)
				return;
			isInit = true;
			anim = GetComponent<Animator>();

			award = ParseObjects.instance.roulette.GetAwardType(currency);
			maxCount = award.GetDaylyCountMax();

			textGoldCost1.text = award.cost1.ToString();
			textGoldCost10.text = award.cost10.ToString();

			if (dayAward != null)
			{
				dayAward.Set(currency, award, maxCount);
			}
		}

		private void UpdateRouletteTime()
		{
			long currentTime = MyUtils.getTimeSec();

			// Once the stored time has passed, the counter restarts and the next reset is set one
			// period ahead. For example, at time 1000 with a stored time of 0, count becomes 0 and
			// the next reset is 87400.
			if (currentTime >= rouletteTime)
			{
				count = 0;
				rouletteTime = currentTime + ROULETTE_DAY;

				// The claimed flags on the daily awards are cleared along with the counter.
				dayAward.ResetIsTake();
				dayAward.UpdateData(count);
			}
		}
		
		private void OnEnable()
		{
			Init();
			// OnDisable removes this listener, so balance updates refresh the daily panel only
			// while this panel is enabled.
			Events.instance.AddListener<EventUpdateBalance>(UpdateBalanceListener);
			if (dayAward != null)
			{
				// The daily panel is refreshed first with the stored count, then again with 0 if
				// the period turns out to have expired.
				dayAward.UpdateData(count);
				UpdateRouletteTime();
			}
		}

		private void OnDisable()
		{
			Events.instance.RemoveListener<EventUpdateBalance>(UpdateBalanceListener);
		}

		private void UpdateBalanceListener(EventUpdateBalance arg)
		{
			if (dayAward != null)
			{
				dayAward.UpdateData(count);
			}
		}

		public void BtnCrash1Egg()
		{
			// Without enough of the currency, the shop for it opens and nothing is spent.
			if (Balance.Get(currency) < award.cost1)
			{
				panelRoulette.BtnOpenShop(currency);
				return;
			}

			var actionSpend = new Obritra.AtomicSpend
			{
				Position = new Obritra.Coordinate
				{
					X = SceneIsland.instance.player.position.x,
					Z = SceneIsland.instance.player.position.z
				},
				Time = MyNetworkTime.Instance.GetTimeUTC()
			};

			var actionImplement = new Obritra.AtomicImplement
			{
				Time = MyNetworkTime.Instance.GetTimeUTC(),
				Position = new Obritra.Coordinate
				{
					X = SceneIsland.instance.player.position.x,
					Z = SceneIsland.instance.player.position.z
				}
			};
			
			// Only crystal eggs and gold fill in the What and From fields; for any other currency
			// the actions are recorded without them.
			if (currency == Currency.CRYSTAL_EGG)
			{
				actionSpend.From = new Obritra.ActionEntityWhereFromCrystalGacha();
				actionSpend.What = new Obritra.ActionEntityWhatCrystalGacha
				{
					Amount = COUNT_1
				};
				actionImplement.What = new Obritra.ActionEntityWhatCrystalGacha
				{
					Amount = COUNT_1
				};
			}
			else if (currency == Currency.GOLD)
			{
				actionSpend.From = new Obritra.ActionEntityWhereFromGoldGacha();
				actionSpend.What = new Obritra.ActionEntityWhatGoldGacha
				{
					Amount = COUNT_1
				};
				actionImplement.What = new Obritra.ActionEntityWhatGoldGacha
				{
					Amount = COUNT_1
				};
			}

			Obritra.AtomicActionChecker.AddAction(actionImplement);
			Obritra.AtomicActionChecker.AddAction(actionSpend);

			// The counter, the balance deduction and the roll follow in this order, after the
			// actions are recorded.
			count++;
			Balance.Add(currency, -award.cost1);

			crashAwards = award.GetAwards(COUNT_1);

			// Defaults to the gold source, so any currency other than crystal eggs maps to gold.
			var essenceSourceId = EssenceSourceEnum.gold_gacha;
			
			if (currency == Currency.CRYSTAL_EGG)
			{
				essenceSourceId = EssenceSourceEnum.crystal_gacha;
			}
			
			if (currency == Currency.GOLD)
			{
				essenceSourceId = EssenceSourceEnum.gold_gacha;
			}
			
			// The bonus check gets the rolled items and moneys and returns the shop template that
			// WaitAndShow passes to the reward panel.
			var shopBonus =
				EssencesBonusManager.Instance.CheckForBonus(crashAwards.items.ToArray(),
					crashAwards.moneys.ToArray(), null, essenceSourceId);

			anim.Play("Crash");
			StartCoroutine(WaitAndShow(shopBonus));
			// The buttons stay disabled until WaitAndShow finishes, so no second crack can start
			// during the animation.
			panelRoulette.SetBtnActive(false);
			MenuSound.instance.BackgroundPlay();
			Analytics.SpinRoulette(currency, COUNT_1);
			Analytics.RouletteAwards(currency, crashAwards);
		}

		/// <summary>
		/// Follows the single-crack flow but uses the ten-crack price, an amount of 10 in the
		/// actions, and adds 10 to the counter, so a counter of 3 becomes 13.
		/// </summary>
		public void BtnCrash10Egg()
		{
			if (Balance.Get(currency) < award.cost10)
			{
				panelRoulette.BtnOpenShop(currency);
				return;
			}

			var actionSpend = new Obritra.AtomicSpend
			{
				Position = new Obritra.Coordinate
				{
					X = SceneIsland.instance.player.position.x,
					Z = SceneIsland.instance.player.position.z
				},
				Time = MyNetworkTime.Instance.GetTimeUTC()
			};

			var actionImplement = new Obritra.AtomicImplement
			{
				Time = MyNetworkTime.Instance.GetTimeUTC(),
				Position = new Obritra.Coordinate
				{
					X = SceneIsland.instance.player.position.x,
					Z = SceneIsland.instance.player.position.z
				}
			};
			
			if (currency == Currency.CRYSTAL_EGG)
			{
				actionSpend.From = new Obritra.ActionEntityWhereFromCrystalGacha();
				actionSpend.What = new Obritra.ActionEntityWhatCrystalGacha
				{
					Amount = COUNT_2
				};
				actionImplement.What = new Obritra.ActionEntityWhatCrystalGacha
				{
					Amount = COUNT_2
				};
			}
			else if (currency == Currency.GOLD)
			{
				actionSpend.From = new Obritra.ActionEntityWhereFromGoldGacha();
				actionSpend.What = new Obritra.ActionEntityWhatGoldGacha
				{
					Amount = COUNT_2
				};
				actionImplement.What = new Obritra.ActionEntityWhatGoldGacha
				{
					Amount = COUNT_2
				};
			}

			// In this flow the spend action is recorded before the implement action.
			Obritra.AtomicActionChecker.AddAction(actionSpend);
			Obritra.AtomicActionChecker.AddAction(actionImplement);
			count += COUNT_2;
			Balance.Add(currency, -award.cost10);

			crashAwards = award.GetAwards(COUNT_2);

			var essenceSourceId = EssenceSourceEnum.gold_gacha;

			if (currency == Currency.CRYSTAL_EGG)
			{
				essenceSourceId = EssenceSourceEnum.crystal_gacha;
			}
			
			if (currency == Currency.GOLD)
			{
				essenceSourceId = EssenceSourceEnum.gold_gacha;
			}

			var shopBonus = EssencesBonusManager.Instance.CheckForBonus(crashAwards.items.ToArray(),
				crashAwards.moneys.ToArray(), null, essenceSourceId);

			anim.Play("Crash");
			StartCoroutine(WaitAndShow(shopBonus));
			panelRoulette.SetBtnActive(false);
			MenuSound.instance.BackgroundPlay();
			Analytics.SpinRoulette(currency, COUNT_2);
			Analytics.RouletteAwards(currency, crashAwards);
		}


		private IEnumerator WaitAndShow(ShopTemplate shopToShow)
		{
			// The wait uses real time, so Time.timeScale does not change the delay.
			yield return new WaitForSecondsRealtime(ANIM_TIME);

			// The reward panel opens only for crystal eggs or gold, but the buttons are re-enabled
			// in every case.
			if(currency == Currency.CRYSTAL_EGG)
				RewardPanel.Instance.Show(shopToShow.items, shopToShow.money, shopToShow.pet,
					Currency.CRYSTAL_EGG, new Obritra.ActionEntityWhereFromCrystalGacha());
			
			if(currency == Currency.GOLD)
				RewardPanel.Instance.Show(shopToShow.items, shopToShow.money, shopToShow.pet,
					Currency.GOLD, new Obritra.ActionEntityWhereFromGoldGacha());

			panelRoulette.SetBtnActive(true);
			anim.Play("Idle");
		}

		/// <summary>
		/// Grants the stored crashAwards to the player and records one get action per item and per
		/// money entry, tagged with this currency's gacha source.
		/// </summary>
		public void Take()
		{
			anim.Play("Idle");
			MenuSound.instance.BackgroundStop();
			MyPlayer.instance.AddItem(crashAwards);

			foreach (var item in crashAwards.items)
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
					}
				};
				
				if (currency == Currency.CRYSTAL_EGG)
				{
					atomicGet.From = new Obritra.ActionEntityWhereFromCrystalGacha();
				}
				else if (currency == Currency.GOLD)
				{
					atomicGet.From = new Obritra.ActionEntityWhereFromGoldGacha();
				}

				Obritra.AtomicActionChecker.AddAction(atomicGet);
			}

			foreach (var money in crashAwards.moneys)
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
					}
				};
				
				if (currency == Currency.CRYSTAL_EGG)
				{
					atomicGet.From = new Obritra.ActionEntityWhereFromCrystalGacha();
				}
				else if (currency == Currency.GOLD)
				{
					atomicGet.From = new Obritra.ActionEntityWhereFromGoldGacha();
				}

				Obritra.AtomicActionChecker.AddAction(atomicGet);
			}

			panelRoulette.SetBtnActive(true);
		}

		public void ShowEggInfo()
		{
			eggInfo.Show(award);
		}

		public void StartCrackling()
		{
			MenuSound.instance.CracklingPlay();
		}

		/// <summary>
		/// Plays the start fanfare and opens the take panel with the last rolled awards; closing
		/// that panel calls Take.
		/// </summary>
		private void AddCrashAwards()
		{
			MenuSound.instance.FanfaraStartPlay();
			panelTake.Show(this, crashAwards);
		}
	}
}
