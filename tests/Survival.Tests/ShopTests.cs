// The shop and what sells or gives: items for gold, store products (unpaid unless a test approves them), offers, timed
// sales, the egg roulette and its daily milestone, the news, the daily reward and the rewarded chest of a loaded game,
// and the essence bonus.
using System.Linq;
using Billing;
using Host;
using Survival.Interface.Game.Offer;
using Survival.Interface.Game.Sales;
using Survival.Interface.RewardedChest;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Survival.Tests
{
	public class ShopTests : GameTest
	{
		/// <summary>
		/// Checks activeInHierarchy, so a panel counts as hidden when it or any of its parents is
		/// inactive.
		/// </summary>
		private static bool Shown(string name)
		{
			return Player.Find(name).activeInHierarchy;
		}

		// a new game with the given gold, and the sale of data/sales named (none: no sale for the next hour)
		private static void NewGame(int gold, string sale = null)
		{
			StartIsland(0, true);
			// The balance is set after the island has started, so this amount is the one the shop
			// and the roulette see.
			Balance.golds = gold;
			var current = SalesChecker.Instance.CurrentSale;
			// FirstOrDefault yields null when no auto sale has that name, and the down time below
			// then keeps the game without a sale for 3600 seconds.
			current.ActiveSale = ParseObjects.instance.Sales.AutoSales.FirstOrDefault(x => x.Name == sale);
			current.CurrentDownTimeStart = MyNetworkTime.Instance.GetTimeUTC();
			current.CurrentDownTime = 3600f;
			if (current.ActiveSale != null)
			{
				// The start is moved one second before the down time began, so CheckSales finds
				// the chosen sale already running.
				current.ActiveSale.StartTime = current.CurrentDownTimeStart.AddSeconds(-1);
			}
			// The sale state is applied now instead of at the checker's next run, so the shop
			// shows it from the first tap.
			SalesChecker.Instance.CheckSales();
			// The offers panel is closed so that the following taps reach the island's own
			// buttons.
			Player.Do("tap", "CloseOffers");
		}

		private static bool Logged(string category, string action)
		{
			// True when any logged event has the category as its key and the action among its
			// parameter keys.
			return AppMetrica.Instance.Events.Any(e => e.Key == category && e.Value.ContainsKey(action));
		}

		/// <summary>
		/// The Bow costs 50: 60 gold leaves 10 after the buy, while 49 is one short, so the button
		/// is disabled and the later tap on it changes nothing.
		/// </summary>
		[Theory]
		[InlineData(60, true)]
		[InlineData(49, false)]
		public void AnItemIsBoughtWithGoldOnlyWhenThereIsEnough(int gold, bool bought)
		{
			NewGame(gold);

			Player.Do("tap", "BtnShop");
			Player.Do("tap", "Weapons");
			Assert.Equal("Bow", Text("panelSelectItem/textName"));
			Assert.Equal(bought, Player.Find("btnBuy").GetComponent<Button>().interactable);
			// The tap is made in both cases so the test also shows that a disabled button neither
			// takes gold nor gives a Bow.
			Player.Do("tap", "btnBuy");

			Assert.Equal(bought ? 10 : 49, Balance.golds);
			Assert.Equal(bought ? 1 : 0, Count("Bow"));
		}

		/// <summary>
		/// Each slot's cost text starts with "$". With no approval the store answers unpaid, so no
		/// gold, crystal egg or no-ads flag is granted and a "Purchase Error" event names the
		/// product under "Inapp".
		/// </summary>
		[Theory]
		[InlineData("TypeGold", "Item_0", "gold_500")]
		[InlineData("TypeGold", "Item_1", "gold_2000_noads")]
		[InlineData("TypeEgg", "Item_0", "crystal_egg_10")]
		public void AStorePurchaseAnswersUnpaidAndGrantsNothing(string page, string slot, string product)
		{
			NewGame(0);

			Player.Do("tap", "BtnShop");
			Player.Do("tap", page);
			Assert.StartsWith("$", Text("Content/" + slot + "/textCost"));
			Player.Do("tap", "Content/" + slot);

			Assert.Equal(0, Balance.golds);
			Assert.Equal(0, Balance.crystalEgg);
			Assert.False(Balance.noAds);
			// The parameter values are plain objects, so the cast is needed to compare the product
			// id as a string.
			Assert.Contains(AppMetrica.Instance.Events, e => e.Key == "Purchase Error" && (string)e.Value["Inapp"] == product);
		}

		[Fact]
		public void AnApprovedStorePurchaseGrantsItsGoldAndTurnsTheAdsOff()
		{
			NewGame(0);
			// The approval covers only the next purchase of this product.
			Store.ApproveNextPurchase("gold_2000_noads");

			Player.Do("tap", "BtnShop");
			Player.Do("tap", "TypeGold");
			Player.Do("tap", "Content/Item_1");

			Assert.Equal(2000, Balance.golds);
			Assert.True(Balance.noAds);
			Assert.True(Logged("Purchases", "Inapp"));
		}

		[Fact]
		public void AnOfferOpensAndNotEnoughGoldLeadsToTheShopsGoldPage()
		{
			NewGame(0);

			Player.Do("tap", "OfferButton");
			// The box is found by its offer Name but tapped by its GameObject name, as Player
			// finds objects by the latter.
			var box = Player.Find("PanelOffer").GetComponentsInChildren<OfferBox>().First(x => x.Name == "offer_eggs");
			Player.Do("tap", box.name);
			Assert.Equal("200", Text("PanelOffer/CostText"));
			Player.Do("tap", "BuyOffer");
			// With 0 gold the 200-gold offer cannot be bought, so the go-to-shop message shows
			// instead and no egg is granted.
			Assert.Equal(Localization.GetText("#NotEnoughGold"), Text("GoToShop/MsgText"));
			Player.Do("tap", "ToShop");

			Assert.True(Player.Find("TypeGold").GetComponent<Toggle>().isOn);
			Assert.True(Shown("shopGold/Content/Item_0"));
			Assert.Equal(0, Balance.crystalEgg);
		}

		[Fact]
		public void TheEggOfferGivesCrystalEggsForGold()
		{
			// 200 gold is exactly the offer's cost, so the buy leaves 0 gold and adds 3 crystal
			// eggs.
			NewGame(200);

			Player.Do("tap", "OfferButton");
			Tap(Player.Find("PanelOffer").GetComponentsInChildren<OfferBox>().First(x => x.Name == "offer_eggs").name, "BuyOffer");

			Assert.Equal(0, Balance.golds);
			Assert.Equal(3, Balance.crystalEgg);
		}

		[Fact]
		public void TheSalesButtonOpensTheShopAndTheDiscountedPriceBuys()
		{
			// The sale takes 20% off the Bow's 50, giving 40; with 45 gold the buy leaves 5.
			NewGame(45, "sale_weapons");

			Player.Do("tap", "SalesButton");
			Player.Do("tap", "Weapons");
			Assert.Equal("Discount", Text("Weapons/SaleBadge/SaleText"));
			Assert.Equal("40", Text("NewPriceText"));
			Assert.Equal("-20%", Text("PricePercentCoefText"));
			Player.Do("tap", "btnBuy");

			Assert.Equal(5, Balance.golds);
			Assert.Equal(1, Count("Bow"));
		}

		[Fact]
		public void ABonusSaleGivesTheGoodWithItsAddedAmount()
		{
			NewGame(10, "sale_rope_bonus");

			Tap("BtnShop", "Resources");
			Assert.Equal("+5", Text("AddedItemCountText"));
			Player.Do("tap", "btnBuy");

			Assert.Equal(10, Count("Rope"));
			// The shop_rope entry gives 5 Rope and the sale adds 5 more, for 10; its template
			// still holds 5, so the bonus is not written into the data.
			Assert.Equal(5, ParseObjects.instance.shop.GetTemplate("shop_rope").items[0].amount);
		}

		[Fact]
		public void TheInfoListsTheGoodsOfAnEntryOfMoreThanOne()
		{
			NewGame(0);

			Tap("BtnShop", "Weapons");
			// The first weapon entry holds a single good, so its info button is disabled; the next
			// entry holds more than one.
			Assert.False(Player.Find("btnInfo").GetComponent<Button>().interactable);
			Tap("btnNext", "btnInfo");

			Assert.Equal("Bow and arrows", Text("panelSelectItem/textName"));
			Assert.Equal("Arrow", Text("panelShopItemIngredients/Content/Item_1/textName"));
			Assert.Equal("10", Text("panelShopItemIngredients/Content/Item_1/textCount"));
		}

		[Fact]
		public void AGoldBonusSaleGivesTheSameBonusOnEachPurchase()
		{
			// The sale adds 250 gold to each gold_500 purchase.
			NewGame(0, "sale_gold_bonus");
			Player.Do("tap", "BtnShop");
			Player.Do("tap", "TypeGold");
			Assert.Equal("+250", Text("Item_0/BonusRibbon/BonusText"));

			// Each pass approves again, since an approval is used up by one purchase: two buys
			// give 2 × (500 + 250) = 1500.
			for (var i = 0; i < 2; i++)
			{
				Store.ApproveNextPurchase("gold_500");
				Player.Do("tap", "Content/Item_0");
			}

			Assert.Equal(1500, Balance.golds);
			// The template keeps its 500, so the second bonus is not built on top of the first.
			Assert.Equal(500, ParseObjects.instance.shop.GetTemplate("gold_500").money[0].amount);
		}

		/// <summary>
		/// Crack1 costs 100 for one egg, Crack10 costs 900 for ten; the 3.5-second wait lets the
		/// spin end before counting.
		/// </summary>
		[Theory]
		[InlineData("Crack1", 1, 100)]
		[InlineData("Crack10", 10, 900)]
		public void ARouletteSpinTakesItsCostAndGivesAPrizePerEgg(string crack, int eggs, int cost)
		{
			NewGame(1000);

			Player.Do("tap", "BtnRoulette");
			Player.Do("tap", crack);
			Player.Do("wait", "3.5");

			// the gold egg's prizes: a crystal egg, an Egg, 3 Rope or 10 Arrows; each Egg's essence adds 10 gold
			Assert.Equal(eggs, Balance.crystalEgg + Count("Egg") + Count("Rope") / 3 + Count("Arrow") / 10);
			// For example, Crack10 with 2 Eggs among the prizes leaves 1000 − 900 + 2 × 10 = 120
			// gold.
			Assert.Equal(1000 - cost + 10 * Count("Egg"), Balance.golds);
			Assert.True(Shown("RewardPanel"));
			// The daily count stops at 5, so ten eggs show "5/5" and one shows "1/5".
			Assert.Equal(Mathf.Min(eggs, 5) + "/5", Text("GoldEgg/DayAward/textCount"));
		}

		[Fact]
		public void ARouletteSpinWithoutTheGoldOpensTheShopsGoldPage()
		{
			// 99 gold is one short of Crack1's 100, so nothing is taken and the roulette panel
			// closes in favour of the shop's gold page.
			NewGame(99);

			Player.Do("tap", "BtnRoulette");
			Player.Do("tap", "Crack1");

			Assert.Equal(99, Balance.golds);
			Assert.False(SceneRoulette.instance.panelRoulette.gameObject.activeSelf);
			Assert.True(Player.Find("TypeGold").GetComponent<Toggle>().isOn);
		}

		[Fact]
		public void TheDailyMilestoneIsTakenOnceWhenReached()
		{
			// 900 gold pays Crack10 exactly, and its ten eggs reach the daily milestone; eggs and
			// gold are read after the spin so only the milestone's gift is measured.
			NewGame(900);
			Player.Do("tap", "BtnRoulette");
			Player.Do("tap", "Crack10");
			Player.Do("wait", "3.5");
			var eggs = Count("Egg");
			var gold = Balance.golds;

			Player.Do("tap", "DayAward/Content/Item_0");
			Assert.Equal("Take", Text("btnTake/textTake"));
			Player.Do("tap", "btnTake");
			// Tapped a second time the milestone shows "OK" instead of "Take", and taking it again
			// adds nothing: in all, one Egg and 100 gold.
			Player.Do("tap", "DayAward/Content/Item_0");
			Assert.Equal("OK", Text("btnTake/textTake"));
			Player.Do("tap", "btnTake");

			Assert.Equal(eggs + 1, Count("Egg"));
			Assert.Equal(gold + 100, Balance.golds);
		}

		[Fact]
		public void OpeningTheNewsShowsTheItemAndItIsNoLongerNew()
		{
			NewGame(0);
			// A new game has its news unread, so the indicator on the news button shows.
			Assert.True(Shown("BtnNews/NewsIndicator"));

			Player.Do("tap", "BtnNews");
			Player.Do("wait", "1");

			Assert.Equal("Welcome to the island!", Text("NewsInfoSecond/ScrollRect/Content/Title"));
			Assert.False(SceneController.instance.NewsButtonIndicator.activeSelf);
			Player.Do("tap", "CloseNews");
			// SaveNews is called so the stored news state, not just the UI, is checked; Single
			// also requires exactly one news item.
			SceneNews.instance.SaveNews();
			Assert.False(ParseObjects.instance.CurrentUserNews.GetNews().Single().IsNew);
		}

		[Fact]
		public void ALoadedGameShowsTheDailyRewardOnceADayAndTheChestAfterItsTimer()
		{
			// This first start only makes a save; each pass of the loop below loads the game the
			// previous pass saved.
			StartIsland(0, true);
			Player.Do("tap", "BtnSettings");
			Player.Do("tap", "BtnSaveAndExit");
			for (var load = 0; load < 2; load++)
			{
				NewStart();
				StartIsland(0, false);
				var gold = Balance.golds;
				// The daily reward shows on the first load only: the second load falls on the same
				// day as the reward taken.
				Assert.Equal(load == 0, SceneOther.instance.dailyRewardManager.gameObject.activeSelf);
				if (load == 0)
				{
					Player.Do("tap", "TakeReward");
					Assert.Equal(gold + 50, Balance.golds);
					Player.Do("tap", "BtnSettings");
					Player.Do("tap", "BtnSaveAndExit");
				}
			}
			// Before the ads are initialised the chest button stays hidden.
			Assert.False(RewardedVideoChecker.Instance.ChestButton.activeSelf);
			MyAppodeal.instance.Init(); // as the logo does at the app's start

			// After 301 seconds of play the chest button can be tapped; opening the chest shows
			// its first reward and hides the button again.
			Player.Do("wait", "301");
			Player.Do("tap", "ChestButton");

			Assert.True(Shown("RewardPanel/Content/Reward_0"));
			Assert.False(RewardedVideoChecker.Instance.ChestButton.activeSelf);
		}

		[Fact]
		public void AnOfferGivingGoldAddsItsEssenceBonus()
		{
			NewGame(0);
			Store.ApproveNextPurchase("offer_starter");

			Player.Do("tap", "OfferButton");
			Player.Do("tap", "BuyOffer");

			// The approved starter offer gives 1000 gold, 2 crystal eggs and 2 StoneAxe.
			Assert.Equal(1000, Balance.golds);
			Assert.Equal(2, Balance.crystalEgg);
			Assert.Equal(2, Count("StoneAxe"));
		}

		[Fact]
		public void AnOfferVersionWithoutItsAdsPeriodTimesOrChainDropsThem()
		{
			// The offer state is given data of version 0, with fields set that the checker drops
			// when it moves the data to version 1.
			NewGame(0);
			var state = ParseObjects.instance.CurrentUserOffers;
			var old = OffersCollections.LoadFromTextAsset("data/offer");
			var eggs = old.AutoOfferLists[0].IndividualAutoOffers[0];
			eggs.AdsProperty = new AdsProperty();
			eggs.TimeParams = new OfferTimeParams();
			old.CommonDateOffers[0].ChainParams = new ChainParams { ChainName = "starter" };
			old.Subscriptions[0].ChainParams = new ChainParams { ChainName = "week" };
			state.CachedAutoOfferLists = old.AutoOfferLists;
			state.CachedTimedOffers = old.CommonDateOffers;
			state.CachedSubscriptions = old.Subscriptions;
			state.Version = 0;

			// Six seconds of play let the offer checker run and migrate the cached data.
			Player.Do("wait", "6");

			Assert.Equal(1, state.Version);
			Assert.Null(eggs.AdsProperty);
			Assert.Null(eggs.TimeParams);
			Assert.Null(old.CommonDateOffers[0].ChainParams);
			Assert.Null(old.Subscriptions[0].ChainParams);
		}

		[Fact]
		public void AnAutoOfferWithADurationStaysForItsDuration()
		{
			NewGame(0);
			var state = ParseObjects.instance.CurrentUserOffers;
			var list = state.CachedAutoOfferLists.First(x => x.Name == "auto_eggs");
			var eggs = list.IndividualAutoOffers[0];
			eggs.TimeParams = new OfferTimeParams { Duration = 3600 };
			// The offer is taken out of the active ones and its list is made due at once by a
			// start of MinValue.
			state.ActiveAutoOffers = state.ActiveAutoOffers.Where(x => x != eggs).ToArray();
			list.NextStart = System.DateTime.MinValue;

			// After 11 seconds the offer has been started again and, with 3600 seconds of
			// duration, is still current.
			Player.Do("wait", "11");

			Assert.Contains(eggs, OfferChecker.Instance.GetCurrentOffers());
		}

		[Fact]
		public void TheShopTemplateAskedWithACountHoldsAtLeastThatCount()
		{
			// shop_rope holds 5 Rope, so it answers a request for 5, while no template holds 6.
			Assert.Equal("shop_rope", ParseObjects.instance.shop.GetTemplateWithItemCount("Rope", 5).name);
			Assert.Null(ParseObjects.instance.shop.GetTemplateWithItemCount("Rope", 6));
		}

		[Fact]
		public void EachEggsDailyCountStartsAgainWhenItsDayIsOver()
		{
			NewGame(0);
			PlayerPrefs.SetInt("RouletteCountCRYSTAL_EGG", 3); // the crystal eggs cracked on a day that is over

			Player.Do("tap", "BtnRoulette");
			Player.Do("tap", "TabCrystalEgg");

			// The stored count of 3 belongs to a finished day, so the tab shows "0/5" instead of
			// "3/5".
			Assert.Equal("0/5", Text("CrystalEgg/DayAward/textCount"));
		}

		[Fact]
		public void AWeightedDrawCanGiveItsLastEntry()
		{
			// Both lists hold two entries of equal weight, so Stick is the last entry and as
			// likely as Rope.
			var eggs = new RouletteAwardsTemplate
			{
				items = new[] { new RouletteAwardsItems { name = "Rope", amount = 1, weight = 1 }, new RouletteAwardsItems { name = "Stick", amount = 1, weight = 1 } }
			};
			var loot = new ResourcesAddItemList
			{
				items = new[] { new ResourcesActionAddItem { item_name = "Rope", amount = 1, weight = 1 }, new ResourcesActionAddItem { item_name = "Stick", amount = 1, weight = 1 } }
			};

			Assert.Contains(eggs.GetAwards(50).items, x => x.name == "Stick");
			// Fifty draws of the loot list miss Stick with a chance of 2^-50, so the check does
			// not fail by chance.
			Assert.Contains(Enumerable.Range(0, 50).SelectMany(i => loot.GetReward().items), x => x.name == "Stick");
		}

		[Fact]
		public void ACategoryBonusSaleShowsTheAmountItAdds()
		{
			NewGame(10);
			var current = SalesChecker.Instance.CurrentSale;
			// The sale is built in code instead of read from data: it doubles resources bought,
			// starts one second ago and lasts an hour.
			current.ActiveSale = new CategoryBonusSale
			{
				Name = "sale_resources_bonus", Duration = 3600, StartTime = MyNetworkTime.Instance.GetTimeUTC().AddSeconds(-1),
				CategoriesSale = new[] { new CategoryBonusSaleParams { SaleCategory = ShopCategory.Resources, SaleQuantityCoef = 2 } }
			};
			SalesChecker.Instance.CheckSales();

			Tap("BtnShop", "Resources");
			// shop_rope gives 5 Rope, and a coefficient of 2 adds another 5, so the buy gives 10.
			Assert.Equal("+5", Text("AddedItemCountText"));
			Player.Do("tap", "btnBuy");

			Assert.Equal(10, Count("Rope"));
		}

		[Fact]
		public void TheSalesButtonStaysWhenTheCheckerStartsDuringASale()
		{
			NewGame(0, "sale_weapons");
			Assert.True(Shown("SalesButton"));

			// Calling Init while the sale runs must not hide the button that NewGame's CheckSales
			// showed.
			SalesChecker.Instance.Init(); // as the island's UI, once loaded, starts it

			Assert.True(Shown("SalesButton"));
		}
	}
}
