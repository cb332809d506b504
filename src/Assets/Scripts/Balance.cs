using Survival.Save;
using UnityEngine;

namespace Survival
{
	// The player's money and bought flags: a front over ParseObjects.CurrentBalance (data/balance.xml).
	// Every change is saved, and a change of money raises EventUpdateBalance.
	public static class Balance
	{
		static BalanceDataCollection Data
		{
			get { return ParseObjects.instance.CurrentBalance; }
		}

		public static float golds
		{
			get { return Data.Golds; }
			set { Set(Currency.GOLD, value); }
		}

		public static float crystalEgg
		{
			get { return Data.CrystalEggs; }
			set { Set(Currency.CRYSTAL_EGG, value); }
		}

		public static bool noAds
		{
			get { return Data.NoAds; }
			set
			{
				BalanceDataCollection data = Data;
				data.NoAds = value;
				ParseObjects.instance.CurrentBalance = data;
			}
		}

		public static bool pixelMod
		{
			get { return Data.PixelMod; }
			set
			{
				BalanceDataCollection data = Data;
				data.PixelMod = value;
				ParseObjects.instance.CurrentBalance = data;
			}
		}

		// the ads A/B test's "no ads" group, for this launch (Analytics.LaunchApp clears it)
		public static bool noAdsTestAB;

		public static bool showAds
		{
			get { return !noAds && !noAdsTestAB; }
		}

		public static int Get(Currency currency)
		{
			return (int)GetValue(currency);
		}

		public static void Add(Currency currency, int amount)
		{
			Set(currency, GetValue(currency) + amount);
		}

		public static void Add(ShopTemplateActionsMoney[] money)
		{
			if (money == null)
			{
				return;
			}
			foreach (ShopTemplateActionsMoney m in money)
			{
				Add(m.currency, m.amount);
			}
		}

		public static string GetNameLocalization(Currency currency)
		{
			return Localization.GetText("#GameIcon" + currency + "Info");
		}

		static float GetValue(Currency currency)
		{
			switch (currency)
			{
				case Currency.GOLD:
					return Data.Golds;
				case Currency.CRYSTAL_EGG:
					return Data.CrystalEggs;
				case Currency.ANCILLARY:
					return Data.Ancillary;
			}
			return 0;
		}

		static void Set(Currency currency, float value)
		{
			BalanceDataCollection data = Data;
			float old = GetValue(currency);
			switch (currency)
			{
				case Currency.GOLD:
					data.Golds = value;
					break;
				case Currency.CRYSTAL_EGG:
					data.CrystalEggs = value;
					break;
				case Currency.ANCILLARY:
					data.Ancillary = value;
					break;
				default:
					// REAL and ADS are paid outside the balance
					return;
			}
			ParseObjects.instance.CurrentBalance = data;

			if (old != value)
			{
				// delta is what left the balance: PanelNewItem shows -delta, a gain as a positive count
				Events.instance.Raise(new EventUpdateBalance(currency, Mathf.RoundToInt(old - value)));
			}
		}
	}
}
