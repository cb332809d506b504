// Quests and the tutorial: the quest chain from the HUD's scroll to the claim, timed and repeat quests, and the main
// tutorial's steps from the first swipe.
using System.Linq;
using Host;
using Survival.Interface.Game.Tutorial;
using Survival.Obritra;
using Survival.Timer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Survival.Tests
{
	public class QuestTests : GameTest
	{
		private static CurrentObritrasCollection Quests
		{
			get { return ParseObjects.instance.CurrentUserObritras; }
		}

		/// <summary>
		/// Indexes the per-slot array by the current save slot and returns that slot's quest names
		/// in collection order. The tests compare these arrays with Assert.Equal, so that order
		/// matters.
		/// </summary>
		private static string[] Names(UniRx.ReactiveCollection<Survival.Obritra.Obritra>[] quests)
		{
			return quests[SaveController.CurrentSlot].Select(q => q.Name).ToArray();
		}

		// a resource's drops, as the action button's gathering ends (PanelInteraction.ResourceGather; the button is the HUD
		// action panel's)
		private static void Gather(string resource, int times)
		{
			// Each pass gathers at most one matching object, so `times` is an upper bound on
			// gathers, not a guaranteed count.
			for (var i = 0; i < times; i++)
			{
				// a spent one gives nothing more: the next one is gathered, while there is one
				foreach (var target in Object.FindObjectsOfType<ResourceObject>().Where(r => r.name.StartsWith(resource) && MyPlayer.instance.resources.isNotDespawned(r.uniqueId)).Take(1))
				{
					// The drops come from the resource config looked up by the object's typeId,
					// not by its name.
					MyPlayer.instance.ResourceGather(target, ParseObjects.instance.resources.GetResource(target.typeId));
				}
			}
		}

		// quest_001 done and claimed from the open scroll
		private static void PlayQuest001()
		{
			// The scroll is opened first so that the AppleQuest row can be tapped once the three
			// bushes take the quest to 100%.
			Player.Do("tap", "OpenScroll");
			Gather("Bush", 3);
			// The wait lets the quest check see the gathers before the row is tapped. The wait
			// after the claim lets the next quests start.
			Player.Do("wait", "2");
			Player.Do("tap", "AppleQuest");
			Player.Do("tap", "claimButton");
			Player.Do("wait", "2");
		}

		// a berry from the bag, eaten
		private static void EatBerry()
		{
			Player.Do("tap", "BtnInventory");
			// Item_0_0 is the bag's first cell, which holds the berries. After one is eaten, the
			// count reads 9.
			Player.Do("tap", "Item_0_0");
			Player.Do("tap", "btnUse");
			Player.Do("tap", "CloseButton");
		}

		// a tap, and the tutorial text it brings up
		private static void Step(string tap, string text, string shown = "TextBack/Description")
		{
			Player.Do("tap", tap);
			// The text is read from TextBack/Description unless a step names another box, such as
			// DescriptionNext or the message panel's text.
			Assert.Equal(text, Text(shown));
		}

		// the bag's cell that shows the item (the bag open)
		private static string Cell(string item)
		{
			// Gives the cell's GameObject name so it can be tapped. First throws when no cell
			// holds the item, so the bag must already be open and the item in it.
			return Object.FindObjectsOfType<Survival.Interface.Game.Inventory.PanelInventoySlotTemplate>().First(c => c.myItem != null && c.myItem.itemInfo.itemName == item).name;
		}

		// quest_001 to quest_005 played and claimed, up to quest_006's start; the crafts' ingredients given as gathering would
		private static void PlayQuestsTo006()
		{
			PlayQuest001();
			// Item_0_3 is the apple cell. Two apples eaten bring quest_002 to done, as the energy
			// tutorial test shows before its claim.
			Tap("BtnInventory", "Item_0_3", "btnUse", "btnUse", "CloseButton", "Quest_quest_002", "claimButton");
			Player.Do("wait", "2");
			// The leaves stand in for gathering, so the first craft recipe (the rope, by
			// quest_003) can be made at once.
			MyPlayer.instance.AddItem("Leaf", 5);
			Tap("BtnInventory", "TabCraft", "Recipe0", "btnCraft", "CloseButton", "Quest_quest_003", "claimButton");
			Player.Do("wait", "2");
			// Sticks, rocks and the rope feed the Weapon tab's first recipe for quest_004.
			MyPlayer.instance.AddItem("Stick", 3);
			MyPlayer.instance.AddItem("Rock", 2);
			MyPlayer.instance.AddItem("Rope", 1);
			Tap("BtnInventory", "TabCraft", "Weapon", "Recipe0", "btnCraft", "CloseButton", "Quest_quest_004", "claimButton");
			Player.Do("wait", "2");
			// Five trees bring quest_005 to done. Each claim is followed by a wait so that the
			// next quest's row exists before it is tapped.
			Gather("Tree", 5);
			Player.Do("wait", "2");
			Tap("Quest_quest_005", "claimButton");
			Player.Do("wait", "2");
		}

		// the Litopterna hunted with a sword from the bag: the player stands before it, swinging, until it falls (the hunt
		// tutorial moves on; a kill alone may be the Lion's, come up between them)
		private static void HuntLitopterna()
		{
			// The sword's bag cell is found through Cell, since its position in the bag is not
			// fixed.
			MyPlayer.instance.AddItem("CrystallSword", 1);
			Player.Do("tap", "BtnInventory");
			Tap(Cell("CrystallSword"), "btnUse", "CloseButton");
			Player.Do("wait", "1");
			var litopterna = Object.FindObjectsOfType<UniqueObject>().First(o => o.name == "Litopterna").transform;
			// At most 20 swings. The loop stops as soon as the hunt tutorial leaves Progress,
			// which a kill alone may not do.
			for (var swings = 0; swings < 20 && MyPlayer.instance.tutorial.HuntQuestTutorialStep == HuntQuestTutorialStep.Progress; swings++)
			{
				// Before each swing, the player is put 1.5 units short of the Litopterna on the z
				// axis, with no rotation, so a moving target stays in reach.
				UserControlPerson.instance.SetPosition(litopterna.position + new Vector3(0f, 0f, -1.5f), Quaternion.identity);
				Player.Do("hold", "btnAction 0 0 1");
			}
			Player.Do("wait", "2");
		}

		// a quest of the given actions added to the quests' config in a group of its own: the next check starts it
		private static void AddQuest(string name, params Action[] actions)
		{
			// All the given actions go into one completion condition, so the quest needs every one
			// of them.
			var quest = new Survival.Obritra.Obritra { Name = name };
			quest.Completes.Add(new Condition { Actions = actions.ToList() });
			var config = ParseObjects.instance.obritra;
			// Append builds a new array that replaces the config's groups. The quest sits in a
			// group of its own, and the wait lets the checker start it.
			config.Incindents = config.Incindents.Append(new ObritraConfigGroup { Incindents = new[] { quest } }).ToArray();
			Player.Do("wait", "2");
		}

		[Fact]
		public void Quest001PlayedAndClaimedThenQuest002ShowsAtOnceInTheOpenScroll()
		{
			StartIsland(0, true);
			Player.Do("wait", "2");
			Player.Do("tap", "OpenScroll");
			// quest_001's row is named AppleQuest, while later quests' rows are named Quest_
			// followed by the quest's name.
			Assert.Equal("Leaves 0%", Text("QuestScroll/AppleQuest"));

			Gather("Bush", 3);
			Player.Do("wait", "2");
			Assert.Equal("Leaves 100%", Text("QuestScroll/AppleQuest"));
			Player.Do("tap", "AppleQuest");
			Assert.True(Player.Find("claimButton").GetComponent<Button>().interactable);
			var gold = Balance.golds;
			Player.Do("tap", "claimButton");
			Player.Do("wait", "2");

			// The claim pays 10 gold.
			Assert.Equal(gold + 10, Balance.golds);
			Assert.Equal("A snack 0%", Text("QuestScroll/Quest_quest_002"));
			// The claimed quest's row is only hidden here. A failed or spent quest's row is
			// removed, so Find gives null for it.
			Assert.False(Player.Find("QuestScroll").transform.Find("AppleQuest").gameObject.activeSelf);
		}

		[Fact]
		public void TheTaskTabListsTheCurrentQuests()
		{
			StartIsland(0, true);
			Player.Do("wait", "2");
			Player.Do("tap", "BtnInventory");

			Player.Do("tap", "TabTask");

			Assert.Equal("Leaves 0%", Text("panelTask/AppleQuest"));
			// The task tab takes the inventory panel's place.
			Assert.False(Player.Find("panelOption").transform.Find("panelInventory").gameObject.activeSelf);
		}

		[Fact]
		public void ABerryEatenBeforeItsQuestStartedDoesNotCount()
		{
			StartIsland(0, true);
			Player.Do("wait", "2");
			// The berry is eaten before quest_009 exists, so after it starts it must still read
			// 0%.
			EatBerry();
			Assert.Equal(9, Count("Berries"));

			PlayQuest001();
			Player.Do("wait", "3");

			Assert.Contains("quest_009", Names(Quests.Started));
			Assert.DoesNotContain("quest_009", Names(Quests.Completed));
			Assert.Equal("Berries 0%", Text("QuestScroll/Quest_quest_009"));
		}

		[Fact]
		public void AQuestClaimedFromTheTaskTabShowsThereAsStartedAgain()
		{
			StartIsland(0, true);
			Player.Do("wait", "2");
			PlayQuest001();
			EatBerry();
			Player.Do("wait", "2");

			// quest_009 repeats, so claiming it from the task tab starts it again at 0%.
			Tap("BtnInventory", "TabTask", "panelTask/Quest_quest_009", "claimButton");

			Assert.Equal("Berries 0%", Text("panelTask/Quest_quest_009"));
		}

		[Fact]
		public void ATimedQuestFailsWhenItsTimeIsUp()
		{
			StartIsland(0, true);
			Player.Do("wait", "2");
			PlayQuest001();
			Assert.Equal("In a hurry 0%", Text("QuestScroll/Quest_quest_008"));

			// A minute's wait runs out quest_008's time. quest_009's timer, which has a cost,
			// keeps running instead.
			Player.Do("wait", "60");

			Assert.Contains("quest_008", Names(Quests.Failed));
			Assert.DoesNotContain("quest_008", Names(Quests.Started));
			Assert.Null(Player.Find("QuestScroll").transform.Find("Quest_quest_008"));
			// a timer with a cost does not fail: more time can be bought for it
			Assert.Contains("quest_009", Names(Quests.Started));
			Player.Do("tap", "Quest_quest_009");
			// The timer reads in minutes and seconds. After the wait it is still at 08:5x. Buying
			// time costs 5 gold and puts it at 09:59.
			Assert.StartsWith("08:5", Text("QuestInfoPanel/timer"));
			var gold = Balance.golds;
			Player.Do("tap", "addTimeButton");
			Assert.Equal(gold - 5, Balance.golds);
			// This reads slot 0 directly, not the current slot.
			Assert.Equal("09:59", ObritraChecker.Instance.ParseTimer(Quests.Started[0].First(q => q.Name == "quest_009")));
		}

		[Fact]
		public void ARepeatQuestStartsAgainAfterItsClaimUntilItsRepeatsRunOut()
		{
			StartIsland(0, true);
			Player.Do("wait", "2");
			PlayQuest001();
			// The loop runs twice, with repeats 1 and then 0. After the first claim the quest
			// restarts with 1 repeat left. After the second it has 0 and stays out of Started.
			for (var repeats = 1; repeats >= 0; repeats--)
			{
				EatBerry();
				Player.Do("wait", "2");
				Assert.Equal("Berries 100%", Text("QuestScroll/Quest_quest_009"));
				Player.Do("tap", "Quest_quest_009");
				Player.Do("tap", "claimButton");
				Player.Do("wait", "2");

				Assert.Equal(repeats > 0, Names(Quests.Started).Contains("quest_009"));
				// The quest is looked up in Completed as well as Started, since after its last
				// claim it is only in Completed.
				Assert.Equal(repeats, Quests.Completed[0].Concat(Quests.Started[0]).First(q => q.Name == "quest_009").Properties.Repeats.Repeats);
			}
			// Once the repeats run out, the row is removed, not hidden.
			Assert.Null(Player.Find("QuestScroll").transform.Find("Quest_quest_009"));
		}

		[Fact]
		public void TheAppleTutorialGoesFromTheScrollsFirstTapToItsEnd()
		{
			StartIsland(0, true);
			Player.Do("wait", "2");
			// The first tap on the AppleQuest row opens the tutorial. Its two texts and a close
			// leave it waiting on the gathering.
			Tap("OpenScroll", "AppleQuest", "BtnNext", "BtnNext", "closeButton");
			Assert.Equal(AppleQuestTutorialStep.Progress, MyPlayer.instance.tutorial.AppleQuestTutorialStep);

			Gather("Bush", 3);
			Player.Do("wait", "2");
			Assert.Equal(AppleQuestTutorialStep.PressArrow, MyPlayer.instance.tutorial.AppleQuestTutorialStep);
			Assert.Equal("Press the arrow to see your quests.", Text("TextBack/Description"));
			// the scroll was still open: the arrow closes it, then opens it
			Player.Do("tap", "OpenScroll");
			Player.Do("tap", "OpenScroll");
			Assert.Equal(AppleQuestTutorialStep.PressQuestIcon, MyPlayer.instance.tutorial.AppleQuestTutorialStep);
			Player.Do("tap", "AppleQuest");
			Assert.Equal(AppleQuestTutorialStep.ClaimReward, MyPlayer.instance.tutorial.AppleQuestTutorialStep);

			Player.Do("tap", "claimButton");
			Assert.Equal(AppleQuestTutorialStep.FinalStep, MyPlayer.instance.tutorial.AppleQuestTutorialStep);
			// quest_002 starts, and the energy tutorial's text takes the box: its next button moves both on
			Player.Do("wait", "2");
			Player.Do("tap", "BtnNext");

			Assert.Equal(AppleQuestTutorialStep.End, MyPlayer.instance.tutorial.AppleQuestTutorialStep);
			Assert.Equal(EnergyQuestTutorialStep.OpenQuest, MyPlayer.instance.tutorial.EnergyQuestTutorialStep);
		}

		[Fact]
		public void TheAppleTutorialOfAQuestAlreadyDoneGoesOnToTheArrow()
		{
			StartIsland(0, true);
			Player.Do("wait", "2");
			Gather("Bush", 3);
			Player.Do("wait", "2");

			// Here the bushes are gathered before the tutorial opens, so closing it skips Progress
			// and goes straight to PressArrow.
			Tap("OpenScroll", "AppleQuest", "BtnNext", "BtnNext", "closeButton");

			Assert.Equal(AppleQuestTutorialStep.PressArrow, MyPlayer.instance.tutorial.AppleQuestTutorialStep);
		}

		[Fact]
		public void TheEnergyTutorialGoesFromQuest002sStartToItsEnd()
		{
			StartIsland(0, true);
			Player.Do("wait", "2");
			PlayQuest001();
			// quest_002's start brings the energy tutorial's text into the DescriptionNext box.
			Assert.Equal("You are hungry: your energy is low.", Text("DescriptionNext"));

			Player.Do("tap", "BtnNext");
			Player.Do("tap", "Quest_quest_002");
			Player.Do("wait", "1");
			Player.Do("tap", "BtnNext");
			Assert.Equal(EnergyQuestTutorialStep.Progress, MyPlayer.instance.tutorial.EnergyQuestTutorialStep);
			// Five apples are in the bag. The two uses of btnUse eat two of them, which moves the
			// tutorial to ClaimReward.
			Assert.Equal(5, Count("Apple"));
			Player.Do("tap", "BtnInventory");
			Player.Do("tap", "Item_0_3");
			Player.Do("tap", "btnUse");
			Player.Do("tap", "btnUse");
			Player.Do("tap", "CloseButton");
			Player.Do("wait", "2");
			Assert.Equal(EnergyQuestTutorialStep.ClaimReward, MyPlayer.instance.tutorial.EnergyQuestTutorialStep);

			Player.Do("tap", "BtnNext");

			// The tutorial's end does not claim the quest. It is still claimed from its row, and
			// that starts quest_003.
			Assert.Equal(EnergyQuestTutorialStep.End, MyPlayer.instance.tutorial.EnergyQuestTutorialStep);
			Assert.Equal("A snack 100%", Text("QuestScroll/Quest_quest_002"));
			Player.Do("tap", "Quest_quest_002");
			Player.Do("tap", "claimButton");
			Player.Do("wait", "2");
			Assert.Equal("Rope 0%", Text("QuestScroll/Quest_quest_003"));
		}

		[Fact]
		public void TheRopeTutorialGoesFromQuest003sStartToTheRopesCraft()
		{
			StartIsland(0, true);
			Player.Do("wait", "2");
			PlayQuest001();
			Tap("BtnInventory", "Item_0_3", "btnUse", "btnUse", "CloseButton", "Quest_quest_002", "claimButton");
			Player.Do("wait", "2");
			Assert.Equal(RopeQuestTutorialStep.Prepare, MyPlayer.instance.tutorial.RopeQuestTutorialStep);
			// Four bushes move the rope tutorial from Prepare to Progress with no wait.
			Gather("Bush", 4);
			Assert.Equal(RopeQuestTutorialStep.Progress, MyPlayer.instance.tutorial.RopeQuestTutorialStep);

			Tap("BtnInventory", "TabCraft", "Recipe0", "btnCraft");

			// The craft ends the tutorial at once. The quest's own progress needs the wait that
			// follows.
			Assert.Equal(RopeQuestTutorialStep.End, MyPlayer.instance.tutorial.RopeQuestTutorialStep);
			Player.Do("wait", "2");
			Assert.Equal("Rope 100%", Text("QuestScroll/Quest_quest_003"));
		}

		[Fact]
		public void TheMainTutorialGoesFromTheFirstSwipeToTheEnd()
		{
			StartIsland(0, true, true);
			Player.Do("wait", "2");
			Assert.Equal("Swipe the screen to look around.", Text("TextBack/Description"));
			// The joystick stays hidden until the first swipe moves the tutorial on.
			Assert.False(Player.Find("panelController").transform.Find("stick").gameObject.activeSelf);

			Player.Do("hold", "panelOnPointerEvent 900 0 1");
			Assert.Equal(TutorialSteps.PlayerMovement, MyPlayer.instance.tutorial.TutorialStep);
			Assert.Equal("Move with the joystick.", Text("TextBack/Description"));

			// the player walks toward the trees: they are in reach, so the tree is found at once
			Player.Do("hold", "panelController 0 100 3");
			Assert.Equal(TutorialSteps.CutTree, MyPlayer.instance.tutorial.TutorialStep);
			// The goal counter counts the three trees of this step.
			Assert.Equal("0 / 3", Text("GoalText"));
			Assert.True(Player.Find("panelInteraction").activeInHierarchy);

			Gather("Tree", 3);
			Player.Do("wait", "1");
			Assert.Equal(TutorialSteps.OpenInventory1, MyPlayer.instance.tutorial.TutorialStep);
			// The three trees give 4 sticks.
			Assert.Equal(4, Count("Stick"));
			// the leaves of quest_001, which the quest tutorial plays after this one, are the bushes'
			Assert.Equal(0, Count("Leaf"));

			Player.Do("tap", "BtnInventory");
			Assert.Equal(TutorialSteps.OpenCraft, MyPlayer.instance.tutorial.TutorialStep);
			Assert.True(Player.Find("panelInventory").activeInHierarchy);

			// The small message's OK is tapped before btnCraft, which stays behind it until then.
			Tap("TabCraft", "Weapon", "SmallMessagePanel/BtnOk", "btnCraft");
			Player.Do("wait", "3");
			Assert.Equal(TutorialSteps.CraftInfo, MyPlayer.instance.tutorial.TutorialStep);
			// Item_0_2 is the new axe's cell in the bag.
			Tap("MessagePanel/BtnOk", "TabBag", "Item_0_2");
			Assert.Equal(TutorialSteps.AxeToFastSlot, MyPlayer.instance.tutorial.TutorialStep);
			Assert.Equal(1, Count("StoneAxe"));
			// The axe goes to the first fast slot. Its message is closed, then the bag, and then
			// the slot is tapped.
			Tap("FastSlot0", "MessagePanel/BtnOk", "CloseButton", "Slot0");
			Assert.Equal(TutorialSteps.BuilderMode, MyPlayer.instance.tutorial.TutorialStep);
			Assert.Equal("Open the builder mode.", Text("TextBack/Description"));

			Player.Do("tap", "BtnBuildMode");
			Assert.Equal(TutorialSteps.HouseFilter, MyPlayer.instance.tutorial.TutorialStep);
			// the house filter's message: any tap skips it; this one opens the bag on the buildings
			Player.Do("tap", "PanelBuilding/BtnChoose");
			// The building filter's toggle is on in the inventory panel.
			Assert.True(SceneOption.instance.panelInventory.btnBuildingFilter.toggle.isOn);
			Assert.Equal(TutorialSteps.ExitBuilderMode, MyPlayer.instance.tutorial.TutorialStep);
			Player.Do("tap", "PanelBuilding/BtnClose");
			Assert.Equal("Good luck on the island!", Text("MessagePanel/MessageText"));

			Player.Do("tap", "MessagePanel/BtnOk");

			Assert.Equal(TutorialSteps.End, MyPlayer.instance.tutorial.TutorialStep);
		}

		[Fact]
		public void TheLastMessagesOkEndsTheTutorialAndShowsTheHud()
		{
			StartIsland(0, true, true);
			Player.Do("wait", "2");
			// SetStep jumps past all the earlier steps, straight to the last message.
			SceneTutorial.instance.tutorialController.SetStep(TutorialSteps.GoodLuck);
			Player.Do("wait", "1");
			Assert.Equal("Good luck on the island!", Text("MessagePanel/MessageText"));

			Player.Do("tap", "MessagePanel/BtnOk");

			Assert.Equal(TutorialSteps.End, MyPlayer.instance.tutorial.TutorialStep);
			Assert.True(MyPlayer.instance.tutorial.tutorialQuest);
			// The element's name is the assertion's message, so a failure names the part of the
			// HUD that stayed hidden.
			foreach (var shown in new[] { "PanelSliderMenu", "BtnInventory", "stick", "panelInventoryFast", "MenuQuest" })
			{
				Assert.True(Player.Find(shown).activeInHierarchy, shown);
			}
			// The tutorial's Back object is hidden once the tutorial ends.
			Assert.False(Player.Find("tutorialController").transform.Find("Back").gameObject.activeSelf);
		}
		[Fact]
		public void TheHuntTutorialGoesFromQuest006sStartToItsEnd()
		{
			StartIsland(0, true);
			Player.Do("wait", "2");
			PlayQuestsTo006();
			Assert.Equal(HuntQuestTutorialStep.Progress, MyPlayer.instance.tutorial.HuntQuestTutorialStep);
			Assert.Equal("The hunt 0%", Text("QuestScroll/Quest_quest_006"));

			HuntLitopterna();
			Assert.Equal("Open the inventory.", Text("TextBack/Description"));
			// Opening the bag and the two texts that follow come before the close that ends the
			// hunt tutorial.
			Step("BtnInventory", "These are the resources you got.", "DescriptionNext");
			Step("BtnNext", "Eggs can hatch into dinosaurs.", "DescriptionNext");
			Step("BtnNext", "Close the menu.");

			Player.Do("tap", "CloseButton");

			Assert.Equal(HuntQuestTutorialStep.End, MyPlayer.instance.tutorial.HuntQuestTutorialStep);
			// The kill leaves one egg in the bag.
			Assert.Equal(1, Count("Egg"));
		}

		[Fact]
		public void TheBonfireTutorialGoesFromQuest007sStartToItsEnd()
		{
			StartIsland(0, true);
			Player.Do("wait", "2");
			PlayQuestsTo006();
			HuntLitopterna();
			// The same taps finish the hunt tutorial, then the quest_006 claim starts quest_007
			// and its tutorial.
			Tap("BtnInventory", "BtnNext", "BtnNext", "CloseButton", "Quest_quest_006", "claimButton");
			Player.Do("wait", "2");
			Assert.Equal(BonfireQuestTutorialStep.Progress, MyPlayer.instance.tutorial.BonfireQuestTutorialStep);
			// Sticks and rocks stand in for gathering, for the Other tab's second recipe.
			MyPlayer.instance.AddItem("Stick", 5);
			MyPlayer.instance.AddItem("Rock", 3);

			Tap("BtnCraft", "Other", "Recipe1");
			Step("btnCraft", "Let's make a fire.", "DescriptionNext");
			Player.Do("tap", "BtnNext");
			Step("CloseButton", "Open the building mode.");
			Step("BtnBuildMode", "Open the campfire menu.");
			Step("PanelBuilding/BtnChoose", "Select the campfire.");
			// The campfire's bag cell is found by item name before it is used.
			Player.Do("tap", Cell("Firecamp"));
			Step("btnUse", "Find a place for it.");
			Step("BtnBuild", "Close the building mode.");
			Step("PanelBuilding/BtnClose", "Your campfire keeps you warm.", "DescriptionNext");

			Player.Do("tap", "BtnNext");

			Assert.Equal(BonfireQuestTutorialStep.End, MyPlayer.instance.tutorial.BonfireQuestTutorialStep);
			Player.Do("wait", "2");
			Assert.Equal("Campfire 100%", Text("QuestScroll/Quest_quest_007"));
		}

		[Fact]
		public void TheDinoTutorialGoesFromTheDinoMenusFirstOpeningToItsEnd()
		{
			StartIsland(0, true);
			Player.Do("wait", "2");
			// The egg is added before the dino menu opens for the first time.
			MyPlayer.instance.AddItem("Egg", 1);

			Step("BtnPet", "Select the Galimim.");
			Step("Dinos/Item_0", "Tame the Galimim.");
			Step("TameButton", "Call the Galimim.");
			Step("btnSelectPet", "Close the menu.");
			Step("CloseButton", "You can ride your dinosaur.", "DescriptionNext");
			Step("BtnNext", "Mount up!");
			Step("btnSaddle", "This is your pet's information.", "MessagePanel/MessageText");

			Player.Do("tap", "MessagePanel/BtnOk");

			Assert.Equal(DinoQuestTutorialStep.End, MyPlayer.instance.tutorial.DinoQuestTutorialStep);
			// The Mount up step leaves the player riding the pet.
			Assert.True(MyPlayer.instance.pet.isRiding);
		}

		[Fact]
		public void AQuestWithAButtonNotYetPressedShowsItsProgressInTheScroll()
		{
			StartIsland(0, true);
			Player.Do("wait", "2");
			// The quest waits on a press of BtnJump that never comes. Having no title of its own,
			// its row shows its name.
			AddQuest("quest_button", new ButtonAction { Whats = new ActionEntityWhat[] { new ActionEntityWhatButton { Name = "BtnJump" } } });

			Player.Do("tap", "OpenScroll");

			Assert.Equal("quest_button 0%", Text("QuestScroll/Quest_quest_button"));
		}

		[Fact]
		public void ADeathInATimersZoneFailsItsQuestAndKeepsTheOthersStarted()
		{
			StartIsland(0, true);
			Player.Do("wait", "2");
			// Only quest_zone's timer accumulates. quest_later's plain timer is not failed by a
			// death.
			AddQuest("quest_zone", new Survival.Obritra.Time { Amount = 300f, Accumulate = true });
			AddQuest("quest_later", new Survival.Obritra.Time { Amount = 300f });

			// The death is stamped with the current network time and handed to the checker.
			AtomicActionChecker.AddAction(new AtomicDeath { Time = MyNetworkTime.Instance.GetTimeUTC() });
			Player.Do("wait", "2");

			// Assert.Equal on arrays is order-sensitive, so quest_001 must stay ahead of
			// quest_later.
			Assert.Equal(new[] { "quest_001", "quest_later" }, Names(Quests.Started));
			Assert.Equal(new[] { "quest_zone" }, Names(Quests.Failed));
		}

		[Fact]
		public void AResetTimerIsKeptAcrossARestart()
		{
			StartIsland(0, true);
			var timers = Object.FindObjectOfType<TimerChecker>();
			var id = timers.AddTimer();
			Player.Do("wait", "5");
			// The time is read just before ZeroTimer, with no wait in between, so the timer's
			// start can be compared exactly.
			var reset = MyNetworkTime.Instance.GetTimeUTC();
			timers.ZeroTimer(id);
			Player.Do("wait", "2");

			// The quit's saves are waited for before the new start loads them back.
			EngineLoop.Quit();
			Player.WaitForSaves();
			NewStart();
			StartIsland(0, false);

			Assert.Equal(reset, ParseObjects.instance.TimerCollection.Timers.Find(t => t.Id == id).Start);
		}
	}
}
