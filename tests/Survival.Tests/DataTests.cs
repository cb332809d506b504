/*
 * Checks the data that ParseObjects.instance has loaded against the names, ids and types the game
 * asks for. A data file that loses an entry then fails here rather than in play. Each test runs
 * after GameTest's constructor has reset the statics and pointed the data folder at a fresh
 * temporary directory. One test walks every collection in turn, one checks the text an extra stat
 * builds, and one checks that unknown names come back as null.
 */
using System;
using System.Linq;
using Survival.Interface.Game.Sales;
using Survival.Interface.RewardedChest;
using Xunit;

namespace Survival.Tests
{
	// The data files, read by the game's own loader, hold what the code asks of them by name
	public class DataTests : GameTest
	{
		/// <summary>
		/// Expression-bodied, so it is read on each use and always checks the instance the loader
		/// holds at that moment.
		/// </summary>
		private static ParseObjects d => ParseObjects.instance;

		[Fact]
		public void EachCollectionFindsWhatTheCodeNames()
		{
			// Every item in this list must have a template; the first missing name fails the test
			// at that item.
			foreach (string item in new[] { "Berries", "Rope", "Rock", "Stick", "StoneAxe", "Leaf", "Apple", "Torch", "Firecamp", "CrystallSword", "Arrow" })
				Assert.NotNull(d.items.GetTemplate(item));
			Assert.NotNull(d.resources.GetResource(2));
			// Names of the items resource 7 gives; the next line requires Stick and Rock among
			// them.
			var tree = d.resources.GetResource(7).items.Select(i => i.item_name).ToHashSet();
			Assert.Superset(new[] { "Stick", "Rock" }.ToHashSet(), tree);
			// Each StoneAxe ingredient must be one of resource 7's items or Rope.
			Assert.All(d.recipes.GetRecipe("StoneAxe").ingredient, i => Assert.Contains(i.item_name, tree.Append("Rope")));
			foreach (string npc in new[] { "Galimim", "Lion" })
			{
				// Both animals need a tame element whose item exists, at least one colour and a
				// ResTime above zero.
				NPCTemplateTame tame = d.npcs.GetTemplateByName(npc).tame;
				Assert.NotNull(d.items.GetTemplate(tame.item));
				Assert.NotEmpty(tame.colors);
				Assert.True(tame.ResTime > 0);
			}
			Assert.NotEmpty(d.npcs.GetTemplateById(1017).drop_item);
			// Every ShopItemType value needs shop templates, but only the first five ShopCategory
			// values are checked, and only for ITEM goods.
			Assert.All(Enum.GetValues<ShopItemType>(), t => Assert.NotEmpty(d.shop.GetTemplatesType(t)));
			Assert.All(Enum.GetValues<ShopCategory>().Take(5), c => Assert.NotEmpty(d.shop.GetTemplatesType(ShopItemType.ITEM, c)));
			Assert.Contains(d.shop.Templates, t => t.items.Length > 1);
			// An empty name with each type in RecipeCollection.types must still find recipes.
			Assert.All(RecipeCollection.types, k => Assert.NotEmpty(d.recipes.GetRecipeTemplate("", k)));
			Assert.Contains(d.shop.Templates, t => t.isNoAds);
			Assert.All(new[] { Currency.GOLD, Currency.CRYSTAL_EGG }, c => Assert.NotEmpty(d.roulette.GetAwardType(c).daily));
			// The auto_ads entry must hold at least one individual auto offer paid in ADS.
			Assert.Contains(d.Offers["auto_ads"].IndividualAutoOffers, o => o.Currency == Currency.ADS);
			Assert.NotEmpty(d.Offers.CommonDateOffers);
			Assert.NotEmpty(d.Offers.Subscriptions);
			Sale[] sales = d.Sales.AutoSales;
			// AutoSales must mix exactly four different Sale subclasses, so a file that drops one
			// kind of sale fails here.
			Assert.Equal(4, sales.Select(s => s.GetType()).Distinct().Count());
			// Goods of the group discount and group bonus sales point at shop entries by ShopName,
			// and each must resolve to a shop template.
			Assert.All(sales.OfType<GroupDiscountGoodSale>().SelectMany(s => s.SaleGoods).Select(g => g.ShopName)
				.Concat(sales.OfType<GroupBonusGoodSale>().SelectMany(s => s.SaleGoods).Select(g => g.ShopName)), n => Assert.NotNull(d.shop.GetTemplate(n)));
			// Flattens the incident groups into one list; the first quest's description is reused
			// as a localisation key further down.
			var quests = d.obritra.Incindents.SelectMany(g => g.Incindents).ToList();
			// Range(1, 7) yields 1 to 7, so quest_001 through quest_007 must all exist.
			Assert.All(Enumerable.Range(1, 7), i => Assert.Contains(quests, q => q.Name == "quest_00" + i));
			Assert.Contains(d.RewardChest.Awards, a => a.Name == ParachuteAwardType.Egg);
			Assert.NotEmpty(d.dailyReward.Templates);
			// The DAILY_REWARD test switch must be off in the data.
			Assert.False(d.isTest.DAILY_REWARD);
			Assert.True(d.defaultValue.DEFAULT_HP > 0);
			Assert.NotNull(d.Essences.GetEssences()[0].GetAwards(EssenceSourceEnum.shop));
			// Exactly one news entry may exist, and its name must translate to a text other than
			// itself.
			string news = Assert.Single(d.News.GetNews()).Name;
			Assert.NotEqual(news, NewsLocalization.GetText(news));
			// Each key passes only when GetText gives back something other than the key itself.
			Assert.All(new[] { "#GameSaved", "#InventoryIsFull", "#GameIconStoneAxeInfo", "#TutorStep1", quests[0].Quest.Properties.Description },
				key => Assert.NotEqual(key, Localization.GetText(key)));
		}

		[Fact]
		public void AnExtraStatOnNamedItemsNamesThem()
		{
			// A template built in memory, not from the data: one ATTACK modifier of value 5 whose
			// modify names Arrow.
			var bow = new ItemTemplate { stats_modify = new[] { new ItemStatModify { name = StatEnum.ATTACK, modify = "Arrow", value = 5 } } };

			// The expected line is the ATTACK stat text, the value, then the localised Arrow name
			// in brackets and a newline, e.g. "<stat> 5 (<arrow>)\n".
			Assert.Equal(Localization.GetText("#Stat_ATTACK") + " 5 (" + d.items.GetTemplate("Arrow").GetNameLocalization() + ")\n", bow.GetExtraLocalization());
		}

		[Fact]
		public void AMissingNameFindsNull()
		{
			// Each lookup gets a name no data file holds and must answer null; GetResource is
			// tried here by name, whereas the first test used ids.
			Assert.Null(d.items.GetTemplate("Nothing"));
			Assert.Null(d.npcs.GetTemplateByName("Nothing"));
			Assert.Null(d.recipes.GetRecipe("Nothing"));
			Assert.Null(d.resources.GetResource("Nothing"));
			Assert.Null(d.shop.GetTemplate("Nothing"));
			Assert.Null(d.shop.GetTemplateWithItem("Nothing"));
		}
	}
}
