// The option window's bag, player and craft tabs, the HUD's fast slots, the storage chest, the loot box and the popups:
// from the player's taps to what changes in the game.
using System.Linq;
using Host;
using Survival.Interface.Game.Inventory;
using Survival.Interface.Game.NewItem;
using Survival.Interface.Game.Tutorial;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Survival.Tests
{
	/// <summary>
	/// Every test here but the sort test calls StartIsland(0, true) first; most then change game
	/// state through named taps, and the assertions read the result from the player, the balance or
	/// the shown interface.
	/// </summary>
	public class BagTests : GameTest
	{
		/// <summary>
		/// Looks an object up by its name or by a slash path such as Item_0_0/imgCount/textCount
		/// through Player.Find, then returns its component of type T.
		/// </summary>
		private static T Shown<T>(string name) where T : Component
		{
			return Player.Find(name).GetComponent<T>();
		}

		/// <summary>
		/// Single throws unless the bag holds exactly one stack with that name, so a test that uses
		/// it also fails on a duplicate stack.
		/// </summary>
		private static PlayerItemsTemplate Item(string name)
		{
			return MyPlayer.instance.items.GetItemsWithName(name).Single();
		}

		[Fact]
		public void EatingBerriesFromTheBagRaisesFoodAndShowsOneLess()
		{
			StartIsland(0, true);
			MyPlayer.instance.AddFood(-50f);
			var food = MyPlayer.instance.stats.GetStatValue(StatEnum.FOOD);

			Tap("BtnInventory");
			Tap("Item_0_0");
			Tap("btnUse");

			// The island starts with 10 berries, as the trash test shows, so one use leaves 9. The
			// first cell's count label shows "9", and a new-item row reports the loss as "-1".
			Assert.True(MyPlayer.instance.stats.GetStatValue(StatEnum.FOOD) > food + 4f);
			Assert.Equal(9, Count("Berries"));
			Assert.Equal("9", Shown<Text>("Item_0_0/imgCount/textCount").text);
			Assert.Contains(SceneController.instance.GetComponentsInChildren<PanelNewItemSlotTemplate>(), row => row.textCount.text == "-1");
		}

		[Fact]
		public void TheWeaponFilterShowsTheAxeAloneAndTheTrashDeletesIt()
		{
			StartIsland(0, true);

			Tap("BtnInventory");
			Tap("btnWeaponFilter");
			Tap("Item_0_0");
			Tap("btnTrash");
			// The lowercase btnTrash and the capitalised BtnTrash are two separate buttons, tapped
			// in turn.
			Tap("BtnTrash");

			Assert.Equal(0, Count("StoneAxe"));
			Assert.Equal(10, Count("Berries"));
			// A Toggle flips in OnPointerClick. After the weapon filter is tapped, the all filter
			// is expected to be off.
			Assert.False(Shown<Toggle>("btnAllFilter").isOn);
		}

		[Fact]
		public void TheAxeOnFastSlotZeroIsEquippedByATapOnTheHud()
		{
			StartIsland(0, true);

			Tap("BtnInventory");
			// Drags the second cell of the first row, which the assertions show is the axe, onto
			// fast slot 0.
			Player.Do("drag", "Item_0_1 FastSlot0");
			Tap("CloseButton");
			Tap("Slot0");
			// Runs the engine loop for one second, so the equip set off by the HUD tap can finish
			// before the checks.
			EngineLoop.Run(1f);

			Assert.Equal(Item("StoneAxe").itemObjectId, MyPlayer.instance.fastItems[0]);
			Assert.True(Item("StoneAxe").isEquipped);
		}

		[Fact]
		public void WithAnAncillaryCellTheFirstPageHoldsOneItemLessAndTheNextGoesOnFromThere()
		{
			StartIsland(0, true);
			// 700 rocks plus the starting items overflow the first page. With three rows of five
			// cells (Item_0_0..Item_2_4) and one taken by the ancillary cell, that page shows 14
			// items (indices 0..13), so Item_2_4 is empty and Items[14] opens the next page.
			MyPlayer.instance.AddItem("Rock", 50 * 14);
			Survival.Balance.Add(Currency.ANCILLARY, 1);

			Tap("BtnInventory");
			var lastOnFirst = Shown<PanelInventoySlotTemplate>("Item_2_4").myItem;
			Tap("btnNextPage");

			Assert.Null(lastOnFirst);
			Assert.Same(MyPlayer.instance.items.Items[14], Shown<PanelInventoySlotTemplate>("Item_0_0").myItem);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void TheBagOpensInTheAppleStepWhileTheApplesLieOnTheNextPageOrInAChest(bool nextPage)
		{
			StartIsland(0, true);
			if (nextPage)
			{
				MyPlayer.instance.AddItem("Rock", 50 * 13);
			}
			SceneTutorial.instance.tutorialController.SetEnergyStep(EnergyQuestTutorialStep.Progress);
			if (!nextPage)
			{
				// In the chest case a chest is spawned one unit ahead of the player and opened.
				// After 1.5 seconds, the third cell of the left list is tapped and the chest is
				// closed.
				MyPlayer.instance.BuildingSpawn(ParseObjects.instance.items.GetTemplate("Chest").itemId, 0, UserControlPerson.instance.position + Vector3.forward, 0);
				Object.FindObjectOfType<PlayerChest>().Open();
				EngineLoop.Run(1.5f);
				Tap("left/Items/Item_2", "BtnClose");
			}

			Tap("BtnInventory", "Item_0_0", "btnUse");

			// Either way the used cell goes from 10 berries to 9. The apples remain as 5 in the
			// bag when they are on the next page, and 0 in the bag when they were moved to the
			// chest.
			Assert.Equal(nextPage ? 5 : 0, Count("Apple"));
			Assert.Equal("9", Shown<Text>("Item_0_0/imgCount/textCount").text);
		}

		[Fact]
		public void ItemsSortEquippedFirstThenByCount()
		{
			var few = new PlayerItemsTemplate { itemCount = 1 };
			var many = new PlayerItemsTemplate { itemCount = 5 };
			var worn = new PlayerItemsTemplate { itemCount = 9, isEquipped = true };
			var items = new[] { many, worn, few }.ToList();

			// CompareTo puts equipped items first and the rest by ascending count. Starting from
			// many(5), worn(9, equipped), few(1), the result is 9, 1, 5.
			items.Sort((a, b) => a.CompareTo(b));

			Assert.Equal(new[] { 9, 1, 5 }, items.Select(item => item.itemCount));
		}

		[Theory]
		[InlineData(100, 90, 31)]
		[InlineData(5, 5, 30)]
		public void ABagCellIsBoughtWithGoldOnTheLastPage(int gold, int left, int size)
		{
			StartIsland(0, true);
			Survival.Balance.golds = gold;

			Tap("BtnInventory");
			// Two next-page taps reach the last page, which holds the add-cell button.
			Tap("btnNextPage");
			Tap("btnNextPage");
			Tap("itemAddNew");
			Tap("BtnBuy");

			Assert.Equal(size, MyPlayer.instance.bag.size);
			Assert.Equal(left, Survival.Balance.golds);
		}

		[Fact]
		public void ArmorIsPutOnAndTakenOffOnTheCharacterScreen()
		{
			StartIsland(0, true);
			MyPlayer.instance.AddItem("LeafArmor", 1);

			Tap("BtnInventory");
			Tap("TabPlayer");
			Tap("SlotBody");
			Tap("List/Item_0");
			// Defense is read while the leaf armor is worn (expected 2). The EmptySlot tap then
			// takes the armor off.
			var worn = MyPlayer.instance.stats.GetStatValue(StatEnum.DEFENSE);
			Tap("EmptySlot");

			Assert.Equal(2f, worn);
			Assert.Equal(0f, MyPlayer.instance.stats.GetStatValue(StatEnum.DEFENSE));
			Assert.False(Item("LeafArmor").isEquipped);
		}

		[Theory]
		[InlineData(5, true)]
		[InlineData(4, false)]
		public void ARopeIsCraftedFromLeavesAndMaxStaysAtWhatTheLeavesMake(int leaves, bool crafted)
		{
			StartIsland(0, true);
			MyPlayer.instance.AddItem("Leaf", leaves);

			Tap("BtnCraft");
			// The max multiplier shows "1" in both cases. Five leaves make one rope and leave
			// none, while four leaves make nothing and stay at four.
			Tap("btnMultiplyMax");
			var times = Shown<Text>("textMultiplyCount").text;
			Tap("btnCraft");

			Assert.Equal("1", times);
			Assert.Equal(crafted ? 0 : leaves, Count("Leaf"));
			Assert.Equal(crafted ? 1 : 0, Count("Rope"));
		}

		[Fact]
		public void TheCraftWindowOpenedAgainShowsTheFirstRecipeOfTheChosenKind()
		{
			StartIsland(0, true);

			// Tap takes several names and taps them in order. The second visit to the Weapon kind
			// must show its first recipe again.
			Tap("BtnCraft", "Weapon", "CloseButton", "BtnCraft", "Weapon");

			Assert.Equal("Stone axe", Text("RecipeInfo/textName"));
		}

		[Fact]
		public void AnIngredientsRecipeOnTheSecondPageOfItsKindIsShownThere()
		{
			StartIsland(0, true);
			var recipes = ParseObjects.instance.recipes;
			var filler = new RecipeTemplate { recipe_name = "Stick", type = "Resources", ingredient = recipes.GetRecipe("Rope").ingredient };
			// Puts 20 Resources fillers, built from the rope's ingredients, ahead of the real
			// recipes, so the rope recipe lies past them. Tapping the ingredient must still land
			// on Rope.
			recipes.Recipes = Enumerable.Repeat(filler, 20).Concat(recipes.Recipes).ToArray();

			Tap("BtnCraft", "Weapon", "Ingredients/List/Item_2");

			Assert.Equal("Rope", Text("RecipeInfo/textName"));
		}

		[Theory]
		[InlineData(true, 1)]
		[InlineData(false, 0)]
		public void ATorchIsCraftedOnlyAtAFireCamp(bool atFire, int torches)
		{
			StartIsland(0, true);
			MyPlayer.instance.AddItem("Stick", 1);
			MyPlayer.instance.AddItem("Rope", 1);

			if (atFire)
			{
				// The fire camp is made as a new object with a CraftPlace of type Firecamp and
				// opened directly, then the loop runs Player.SettleSeconds.
				new GameObject("Firecamp").AddComponent<CraftPlace>().type = "Firecamp";
				Object.FindObjectOfType<CraftPlace>().Open();
				EngineLoop.Run(Player.SettleSeconds);
			}
			else
			{
				Tap("BtnCraft");
			}
			Tap("Other");
			Tap("btnCraft");

			Assert.Equal(torches, Count("Torch"));
			// The craft info panel is expected to be shown only away from the fire.
			Assert.Equal(!atFire, SceneOption.instance.panelCraft.craftRecipeInfo.craftInfo.gameObject.activeSelf);
		}

		[Fact]
		public void TheCraftTabsBuyPanelSaysWhenTheGoldIsShort()
		{
			StartIsland(0, true);

			Tap("BtnCraft", "Weapon", "Ingredients/List/Item_2/BtnBuy");

			Assert.Equal(Localization.GetText("#NotEnoughGold"), Text("panelBuyItem/textMoreGold"));
		}

		[Fact]
		public void ThingsArePutIntoAChestAndTakenBack()
		{
			StartIsland(0, true);
			MyPlayer.instance.AddItem("Chest", 1);
			MyPlayer.instance.BuildingSpawn(ParseObjects.instance.items.GetTemplate("Chest").itemId, 0, UserControlPerson.instance.position + Vector3.forward, 0);
			var chest = Object.FindObjectOfType<PlayerChest>();

			chest.Open();
			EngineLoop.Run(1.5f);
			Tap("left/Items/Item_0");
			// The chest's stored stack is read through its BuildBlock uniqueId between the two
			// taps, so it captures the deposit before the berries are taken back.
			var stored = MyPlayer.instance.playerChest.Get(chest.GetComponent<Survival.Building.BuildBlock>().uniqueId).items.Single();
			Tap("right/Items/Item_0");
			Tap("BtnClose");

			Assert.Equal(("Berries", 10), (stored.itemInfo.itemName, stored.itemCount));
			Assert.Equal(10, Count("Berries"));
			Assert.False(SceneController.instance.panelPlayerChest.gameObject.activeSelf);
		}

		[Theory]
		[InlineData("TakeAllButton")]
		[InlineData("TakeAllSelect")]
		public void DroppedBerriesLieInABoxThatIsLootedBack(string take)
		{
			StartIsland(0, true);

			Tap("BtnInventory");
			Tap("Item_0_0");
			Tap("btnDrop");
			Tap("CloseButton");
			var box = Object.FindObjectOfType<DropboxController>();
			SceneController.instance.panelInteraction.BtnActionClick(); // the action button (its wiring is the action's own)
			if (take == "TakeAllSelect")
			{
				Tap("Content/ItemTemplate(Clone)");
			}
			Tap(take);

			// The box found before looting is not null. After the take, the Unity-style == null
			// reports it destroyed, and the drop box list is empty.
			Assert.NotNull(box);
			Assert.Equal(10, Count("Berries"));
			Assert.True(box == null);
			Assert.Empty(MyPlayer.instance.dropBox.boxs);
		}

		[Fact]
		public void MarkingLootOfAKindTheBagLacksTakesAFreeSlot()
		{
			StartIsland(0, true);

			Tap("BtnInventory", "Item_0_0", "btnDrop", "CloseButton");
			SceneController.instance.panelInteraction.BtnActionClick();
			Tap("Content/ItemTemplate(Clone)");
			var marked = Text("FreeSlotsCount");
			Tap("Content/ItemTemplate(Clone)");

			// The bag has 30 cells with one holding the axe, so 29 are free. Marking the berries,
			// a kind the bag now lacks, reserves one (28), and a second tap frees it again (29).
			Assert.Equal(Localization.GetText("#FreeSlots") + "28", marked);
			Assert.Equal(Localization.GetText("#FreeSlots") + "29", Text("FreeSlotsCount"));
		}

		[Fact]
		public void WhatAFullBagCannotTakeFallsInABoxWithAMessage()
		{
			StartIsland(0, true);
			// The rocks are added in 28 lots of 50 alongside the starting berries and axe. The
			// assertions expect the bag to take none of the three leaves.
			MyPlayer.instance.AddItem("Rock", 50 * 28);

			MyPlayer.instance.AddItem(PlayerItemsColection.ItemFoSave("Leaf", 3));

			Assert.Equal(0, Count("Leaf"));
			Assert.Equal(3, MyPlayer.instance.dropBox.boxs.Values.Single().items.Single().itemCount);
			Assert.NotNull(Object.FindObjectOfType<DropboxController>());
			Assert.Equal(Localization.GetText("#InventoryIsFull"), Shown<Text>("PanelSystemMsg/textMsg").text);
		}
	}
}
