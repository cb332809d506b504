// From the logo to the island through the menu, as a player taps: boot and consent, new game, continue and load, pixel mode.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Ads;
using Billing;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Survival.Tests
{
	public class MenuTests : GameTest
	{
		// The next start of the app: consent given, a tap skips the logo's wait.
		private static void Relaunch()
		{
			EngineLoop.Reset();
			NewStart();
			SceneManager.LoadScene("Logo");
			// One step lets the logo come up before the tap.
			EngineLoop.Step();
			Tap("Logo");
		}

		private static bool On(string button)
		{
			return Player.Find(button).GetComponent<Button>().interactable;
		}

		// The first start: the logo asks for consent after its wait; accepted, the menu comes.
		private static void Boot()
		{
			SceneManager.LoadScene("Logo");
			// 3.5 seconds passes the logo's wait, after which the consent shows.
			EngineLoop.Run(3.5f);
			Tap("Accept");
			EngineLoop.Run(1f);
		}

		// A new game saves twice (SaveManager.NewGame, then with the start kit): the second moves the first to the Old file.
		private void WaitForSave(int slot)
		{
			// Polls up to 100 times 0.1 s of engine time until the second save has moved the first
			// one to the Old file.
			for (var i = 0; i < 100 && !File.Exists(SaveController.GetPathOldData(slot)); i++)
			{
				EngineLoop.Run(0.1f);
			}
			Assert.True(File.Exists(SaveController.GetPathData(slot)));
		}

		[Fact]
		public void BootAsksConsentOnceAndATapSkipsTheLogoOnlyAfterIt()
		{
			SceneManager.LoadScene("Logo");
			EngineLoop.Run(1f);
			// A tap before the wait ends neither skips the logo nor brings the consent early.
			Tap("Logo");
			Assert.True(Loaded("Logo"));
			Assert.Throws<ArgumentException>(() => Player.Find("Accept"));

			EngineLoop.Run(2.5f);
			// The ads start only once consent is given.
			Assert.False(AdsSdk.Initialized);
			Tap("Accept");
			EngineLoop.Run(0.5f);
			Assert.True(AdsSdk.Initialized);
			Assert.True(new[] { "Menu", "UI_Menu", "UI_Other", "UI_Offer" }.All(Loaded));
			Assert.Throws<ArgumentException>(() => Player.Find("MenuQuestContainer"));

			// On the next start consent is already given, and the tap skips straight to the menu.
			Relaunch();
			Assert.True(Loaded("Menu"));
			Assert.True(Player.Find("SelectType").activeInHierarchy);
		}

		[Fact]
		public void NewGameInTheChosenSlotWithTheTutorialReachesTheIsland()
		{
			Boot();
			// Slot buttons count from 1 and slots from 0, so Slot2 is slot 1.
			Tap("Normal", "NewGame", "Slot2", "NoCloud", "Hard");
			EventSystem.Tap(Player.Find("YesTutorial"));
			// The flags are set before the scene load runs.
			Assert.True(SceneLoadManager.IsNewGame && SceneLoadManager.IsTutorial);
			Assert.Equal("Island", SceneLoader.NextScene);
			EngineLoop.Run(1f);

			Assert.True(Loaded("Island"));
			Assert.Equal(1, SaveController.CurrentSlot);
			Assert.Equal((int)Difficult.HARD, PlayerPrefs.GetInt("Difficult"));
			Assert.False(MyPlayer.instance.tutorial.tutorialQuest);
			Assert.Equal(1, MyPlayer.instance.items.GetItemCountByTemplateId("Rope"));
			WaitForSave(1);
		}

		[Fact]
		public void AfterASaveContinueAndLoadOpenTheSavedSlot()
		{
			Boot();
			Tap("Normal", "NewGame", "Slot3", "NoCloud", "Easy", "NoTutorial");
			WaitForSave(2);

			Relaunch();
			Tap("Normal");
			Assert.True(On("Continue"));
			Tap("Load");
			// Only slot 2, the Slot3 button, was saved, so the others stay off.
			Assert.False(On("Slot1"));
			Assert.True(On("Slot3"));
			Tap("Slot3");
			EngineLoop.Run(1f);

			Assert.True(Loaded("Island"));
			Assert.Equal(2, SaveController.CurrentSlot);
			Assert.Equal(1, MyPlayer.instance.items.GetItemCountByTemplateId("StoneAxe"));
		}

		[Fact]
		public void WithoutAReadableSaveContinueStaysOff()
		{
			Boot();
			Tap("Normal");
			Assert.False(On("Continue"));
			Tap("Load");
			Assert.False(On("Slot1") || On("Slot2") || On("Slot3"));

			SaveController.CurrentSlot = 0;
			File.WriteAllText(SaveController.GetPathData(0), "broken");
			File.WriteAllText(SaveController.GetPathOldData(0), "broken");
			Relaunch();
			Tap("Normal");
			Assert.False(On("Continue"));
			// With both files broken the load error shows in the menu too.
			Assert.Equal(Localization.GetText("#FileLoadErrorMessage"), Player.Find("PanelBigSystemMsg").GetComponent<PanelBigSystemMsg>().textMsg.text);
		}

		// a truncated timers file: the game falls back to a new one and leaves the file closed, so that a save may replace it
		[Fact]
		public void AnUnreadableDataFileIsLeftClosedAfterTheCheck()
		{
			var timers = Path.Combine(dataFolder, "data", "timers.xml");
			Directory.CreateDirectory(Path.GetDirectoryName(timers));
			// The XML is cut short so that parsing fails.
			File.WriteAllText(timers, "<timer_collection><timers>");

			Boot();

			Assert.Empty(ParseObjects.instance.TimerCollection.Timers);
			// FileShare.None throws if the game still holds the file open.
			using (File.Open(timers, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
			{
			}
		}

		[Fact]
		public void PixelModeOpensItsOfferAndOnlyAPaidPurchaseUnlocksIt()
		{
			Boot();
			Tap("Pixel");
			Assert.True(Player.Find("PixelOffer").activeSelf);
			// Without an approved purchase, Buy neither unlocks the mode nor closes the offer.
			Tap("Buy");
			Assert.False(Balance.pixelMod);
			Assert.True(Player.Find("PixelOffer").activeSelf);

			Store.ApproveNextPurchase("pixelarkmode");
			Tap("Buy");
			Assert.True(Balance.pixelMod);
			Assert.Throws<ArgumentException>(() => Player.Find("PixelOffer"));
			Assert.Equal(1, MyPlayer.instance.items.GetItemCountByTemplateId("CrystallSword"));

			// Pixel is picked again after the reward, so the new game is a pixel one and loads
			// Island_low.
			Tap("CloseReward", "Pixel", "NewGame", "Slot1", "NoCloud", "Easy", "NoTutorial");
			Assert.True(QualityManager.isLow);
			Assert.Equal("Island_low", SceneLoader.NextScene);
		}
	}
}
