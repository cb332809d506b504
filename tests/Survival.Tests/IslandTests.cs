// The island's part of the game: a new game's start kit and save, Save & Exit from the settings (a dead player's too), loading
// the slot back (and the broken-file fallbacks), the world clock, and EventUILoaded once per scene set.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Survival.Tests
{
	public class IslandTests : GameTest
	{
		/// <summary>
		/// A position far from the spawn point, set just before Save &amp; Exit, so a save holding
		/// it can be told apart from the new game's save.
		/// </summary>
		private static readonly Vector3 Walked = new Vector3(-8300f, 423.31f, -790f);

		// the slot's file as the save thread leaves it, once it holds what the test waits for
		private static SaveLoad Saved(int slot, Func<SaveLoad, bool> ready)
		{
			SaveLoad data = null;
			// Up to 100 tries, 20 ms apart (about two seconds), stepping the engine each time. A
			// file that fails to load or does not yet pass ready counts as not saved.
			for (var i = 0; i < 100 && !(SaveController.LoadFromDisk(slot, out data) && ready(data)); i++)
			{
				Thread.Sleep(20);
				EngineLoop.Step();
			}
			// The loop can end on a file that loaded but never passed ready, so ready is checked
			// again.
			Assert.True(data != null && ready(data), "slot " + slot + " was not saved");
			return data;
		}

		private static bool HasKit(SaveLoad data)
		{
			return data.PlayerItems.Any(item => item.itemName == "StoneAxe");
		}

		private static void SaveAndExit()
		{
			UserControlPerson.instance.position = Walked;
			Player.Do("tap", "BtnSettings");
			Player.Do("tap", "BtnSaveAndExit");
			// A second of engine time for the exit to run before the caller checks scenes or
			// files.
			EngineLoop.Run(1f);
		}

		/// <summary>
		/// With the tutorial the kit holds Rope, Rock and Stick in place of a StoneAxe; pixel mode
		/// keeps the normal kit.
		/// </summary>
		[Theory]
		[InlineData(false, false, "Berries:10 StoneAxe:1")]
		[InlineData(true, false, "Berries:10 Rope:1 Rock:2 Stick:1")]
		[InlineData(false, true, "Berries:10 StoneAxe:1")]
		public void ANewGameGetsItsStartKitAndSavesTheSlot(bool tutorial, bool pixel, string kit)
		{
			StartIsland(1, true, tutorial, pixel);

			// Each scene name carries QualityManager.prefixScene, so the pixel run checks the
			// scenes of its own quality set.
			Assert.True(new[] { "Island", "UI_Other", "UI_Offer", "UI_Game" }.All(scene => Loaded(scene + QualityManager.prefixScene)));
			Assert.True(SceneController.instance.panelController.gameObject.activeSelf);
			// StartIsland set tutorialQuest to true before loading; a tutorial game must clear it
			// and a plain one must keep it.
			Assert.Equal(!tutorial, MyPlayer.instance.tutorial.tutorialQuest);
			// kit is read as space-separated name:count pairs; e.g. "Berries:10" gives item
			// Berries and count 10.
			foreach (var item in kit.Split(' ').Select(pair => pair.Split(':')))
			{
				Assert.Equal(int.Parse(item[1]), Count(item[0]));
			}
			// Waits until the save holds as many entries as the inventory, so a save written
			// before the kit was added does not pass.
			var saved = Saved(1, data => data.PlayerItems.Count == MyPlayer.instance.items.Items.Count);
			Assert.Equal(pixel, saved.IsPixelMod);
			// The slot is remembered separately for pixel and normal games, and only the one
			// matching this run is checked.
			Assert.Equal(1, pixel ? SaveController.CurrentPixelSlot : SaveController.CurrentNormalSlot);
		}

		[Fact]
		public void SaveAndExitFromTheSettingsSavesTheSlotAndGoesToTheMenu()
		{
			StartIsland(2, true);
			SaveAndExit();

			Assert.True(Loaded("Menu"));
			Assert.False(Loaded("Island"));
			var saved = Saved(2, data => ((Vector3)data.playerPosition - Walked).magnitude < 0.01f);
			Assert.True(HasKit(saved));
		}

		[Fact]
		public void ADeadPlayerLeavingTheIslandLeavesTheTimeRunning()
		{
			StartIsland(0, true);
			// Pushing HP far below zero kills the player, and timeScale drops to 0.
			MyPlayer.instance.AddHP(-1000f);
			Assert.Equal(0f, Time.timeScale);

			SaveAndExit();

			// Save & Exit must set timeScale back to 1.
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void LoadingTheSlotBringsBackTheInventoryAndThePosition()
		{
			StartIsland(0, true);
			SaveAndExit();
			Saved(0, data => ((Vector3)data.playerPosition - Walked).magnitude < 0.01f);

			// NewStart resets the statics as a fresh launch would, so the values read back can
			// only come from the file.
			NewStart();
			StartIsland(0, false);

			Assert.Equal(1, Count("StoneAxe"));
			Assert.Equal(10, Count("Berries"));
			Assert.True((Walked - UserControlPerson.instance.position).magnitude < 0.01f);
		}

		[Fact]
		public void ABrokenSaveFallsBackToTheOldFile()
		{
			StartIsland(0, true);
			SaveAndExit();
			Saved(0, data => ((Vector3)data.playerPosition - Walked).magnitude < 0.01f);
			// Only the main file is overwritten. The fallback holds the new game's save, which has
			// the kit but not the Walked position.
			File.WriteAllText(SaveController.GetPathData(0), "broken");

			NewStart();
			StartIsland(0, false);

			Assert.Equal(1, Count("StoneAxe"));
			Assert.NotEqual(Walked, UserControlPerson.instance.position);
		}

		[Fact]
		public void ABrokenSaveWithABrokenOldFileShowsTheLoadError()
		{
			// With both files unreadable and no earlier save, the load shows the error text and
			// the player gets no kit.
			File.WriteAllText(SaveController.GetPathData(0), "broken");
			File.WriteAllText(SaveController.GetPathOldData(0), "broken");

			StartIsland(0, false);

			Assert.Equal(Localization.GetText("#FileLoadErrorMessage"), Player.Find("PanelBigSystemMsg").GetComponent<PanelBigSystemMsg>().textMsg.text);
			Assert.Equal(0, Count("StoneAxe"));
		}

		[Fact]
		public void TheWorldClockCountsTheSecondsAndTheDaysOnTheIsland()
		{
			StartIsland(0, true);
			var statistic = MyPlayer.instance.statistic;
			var (time, days) = (statistic.time, statistic.daysCount);
			// An hour just before midnight makes the day roll over within the three seconds run
			// next.
			TOD_Sky.Instance.Cycle.Hour = 23.99f;

			EngineLoop.Run(3f);

			// Three seconds of engine time must add 2 to 3 to the time counter, allowing for the
			// frames at either end.
			Assert.InRange(statistic.time - time, 2, 3);
			Assert.Equal(days + 1, statistic.daysCount);
		}

		[Fact]
		public void TheWorldClockStandsWhileInTheMenu()
		{
			StartIsland(0, true);
			var time = MyPlayer.instance.statistic.time;

			// as the menu sets it when it shows
			MyPlayer.instance.inMenu = true;
			EngineLoop.Run(3f);

			// With inMenu set, three seconds pass without the counter moving.
			Assert.Equal(time, MyPlayer.instance.statistic.time);
		}

		[Fact]
		public void TheIslandsScenesRaiseEventUILoadedOnce()
		{
			var raised = 0;
			// Added before the load so that events from every scene are counted; GameTest clears
			// all listeners before each test.
			Events.instance.AddListener<EventUILoaded>(e => raised++);

			StartIsland(0, true);
			EngineLoop.Run(2f);

			// Four scenes load, yet EventUILoaded must fire exactly once. Afterwards both checkers
			// are active and the news panel uses the controller's indicator.
			Assert.Equal(1, raised);
			Assert.True(SceneOption.instance.Checker.gameObject.activeSelf);
			Assert.True(Survival.Interface.Game.Offer.SceneOffer.Instance.Checker.gameObject.activeSelf);
			Assert.Same(SceneController.instance.NewsButtonIndicator, SceneNews.instance.NewsPanel.NewsIndicator);
		}
	}
}
