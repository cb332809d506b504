// The settings tab and the app's outside services, as a player reaches them: settings that last, music and sounds, the view distance, share,
// other apps, Google Play Games, notifications, analytics, and the debug build's admin panels behind their gate.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using GooglePlayGames;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Survival.Tests
{
	public class SettingsTests : GameTest
	{
		// the first start: consent given, the menu (where Google Play Games signs in)
		private static void Boot()
		{
			// The logo scene runs until the consent prompt. After Accept, a second run reaches the
			// menu.
			SceneManager.LoadScene("Logo");
			EngineLoop.Run(3.5f);
			Tap("Accept");
			EngineLoop.Run(1f);
		}

		private static bool Shown(string name)
		{
			// Player.Find throwing ArgumentException counts as not shown, as does a null result.
			try
			{
				return Player.Find(name) != null;
			}
			catch (ArgumentException)
			{
				return false;
			}
		}

		[Fact]
		public void EachSettingChangesWhatTheGameReadsAndSurvivesARestart()
		{
			StartIsland(0, true);
			// Each tap flips a setting. BtnLanguage switches the language to Russian, which the
			// caption check below relies on.
			Tap("BtnSettings", "toggleFog", "toggleAutoTarget", "BtnLanguage");
			Player.Do("set", "sliderMusic 0.3");
			Player.Do("set", "sliderSound 0.4");
			Player.Do("set", "dropdownQuality 0");

			EngineLoop.Reset();
			NewStart();
			StartIsland(0, false);
			Tap("BtnSettings");

			// The volumes are compared to 3 decimal places.
			Assert.Equal(0.3f, MyMusic.volume, 3);
			Assert.Equal(0.4f, MySound.volume, 3);
			Assert.False(RenderSettings.fog);
			Assert.False(MyGameManager.autoTarget);
			Assert.Equal(0, QualitySettings.GetQualityLevel());
			Assert.Equal("Russian", Localization.instance.Lang);
			// The quality caption is checked in the chosen language, so it shows the language
			// setting was applied to the UI.
			Assert.Equal("Низкое", Player.Find("dropdownQuality").GetComponent<UnityEngine.UI.Dropdown>().captionText.text);
			Assert.False(Player.Find("toggleFog").GetComponent<UnityEngine.UI.Toggle>().isOn);
		}

		[Theory]
		[InlineData(0f, 10f, 20f)]
		[InlineData(1f, 30f, 60f)]
		public void SensitivityChangesHowFarASwipeTurnsTheCamera(float sensitivity, float least, float most)
		{
			StartIsland(0, true);
			Tap("BtnSettings");
			Player.Do("set", "sliderSensitivity " + sensitivity);
			Tap("CloseButton");
			var camera = UserControlPerson.instance.m_CameraController.transform;
			var heading = camera.eulerAngles.y;

			Player.Do("hold", "panelOnPointerEvent 300 0 0.5");

			// The turn is wrapped into the range 0 to 360. For example, a heading of 350 that ends
			// at 10 gives (10 - 350 + 360) % 360 = 20.
			Assert.InRange((camera.eulerAngles.y - heading + 360f) % 360f, least, most);
		}

		[Theory]
		[InlineData(false, MyGameManager.MaxCameraDistance)]
		[InlineData(true, 200)]
		public void TheViewDistanceFollowsTheFrameRateUnlessSetByHand(bool byHand, int distance)
		{
			StartIsland(0, true);
			Tap("BtnSettings");
			if (byHand)
			{
				Tap("toggleAutoDistance");
				Player.Do("set", "sliderAutoDistance 0.25");
			}

			// Twenty seconds give the automatic distance time to follow the frame rate.
			EngineLoop.Run(20f);

			Assert.Equal(distance, MyGameManager.cameraDistance);
			// The far clip plane is four times the distance, and fog ends between half and 1.25
			// times it. At 200, that is a far plane of 800 and fog between 100 and 250.
			Assert.Equal(distance * 4f, Camera.main.farClipPlane);
			Assert.InRange(RenderSettings.fogEndDistance, distance * 0.5f, distance * 1.25f);
		}

		[Fact]
		public void AScreenshotShareReachesTheShareSheet()
		{
			StartIsland(0, true);

			Tap("BtnShareScreen");
			EngineLoop.Run(1f);

			// Assert.Single both checks that there is exactly one post and returns it.
			var post = Assert.Single(NativeShare.Shared);
			Assert.StartsWith(Localization.GetText("#DinoShareScreenShot"), post.Text);
			Assert.NotNull(post.Image);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void OtherAppsListsTheConfigsAppsAndSaysSoWithoutIt(bool offline)
		{
			// With WWW offline, the apps' config cannot be fetched, so NotWorking shows and no app
			// rows are built.
			WWW.offline = offline;
			Boot();

			Tap("Normal", "OtherApps");

			Assert.Equal(offline, Shown("NotWorking"));
			// The row's text is read only when the row is shown, so the offline case compares null
			// with null.
			Assert.Equal(offline ? null : "1. Dino Hunter", Shown("PanelOtherApps 0/Name") ? Player.Find("PanelOtherApps 0/Name").GetComponent<UnityEngine.UI.Text>().text : null);
			Assert.Equal(!offline, Shown("PanelOtherApps 1"));
		}

		[Fact]
		public void SignedInAtTheMenuTheFirstLaunchIsAnAchievementAndTheLeaderboardOpens()
		{
			Boot();
			Assert.True(GPGSLogin.authenticated);
			Social.LoadAchievements(done => Assert.Contains(done, a => a.id == "ACHIEVEMENT_PIONEER_ID" && a.completed));

			Tap("Leaderboard");

			Assert.Equal("leaderboards", PlayGamesPlatform.Instance.ShownUI);
		}

		[Fact]
		public void ANewGameWithTheCloudSavesThereAndCloudLoadBringsTheSlotBack()
		{
			Boot();
			// The new game goes to the cloud. Its local files are deleted below, so only the cloud
			// load can bring them back.
			Tap("Normal", "NewGame", "Slot1", "UseCloud", "Easy", "NoTutorial");
			EngineLoop.Run(2f);
			Tap("CloseOffers", "BtnSettings");
			Assert.True(Player.Find("toggleCloud").GetComponent<UnityEngine.UI.Toggle>().isOn);
			Tap("BtnSaveAndExit");
			EngineLoop.Run(2f);
			Player.WaitForSaves();
			// Both the data file and the old-data file of slot 0 are deleted.
			File.Delete(SaveController.GetPathData(0));
			File.Delete(SaveController.GetPathOldData(0));

			Tap("Normal", "Load", "Slot1/CloudLoad");

			Assert.True(File.Exists(SaveController.GetPathData(0)));
			Tap("Slot1");
			EngineLoop.Run(1f);
			Assert.Equal(1, MyPlayer.instance.items.GetItemCountByTemplateId("StoneAxe"));
		}

		[Fact]
		public void NotificationsAreScheduledAtLaunchAndSentWhenTheAppLeaves()
		{
			Boot();
			var device = UTNotifications.Manager.Instance;
			// Four notifications are scheduled at launch and none has been sent yet.
			Assert.Equal(4, device.Scheduled.Count);
			Assert.Empty(device.Sent);

			Tap("Normal", "OtherApps", "PanelOtherApps 0");
			EngineLoop.Step();

			// Assert.Equal compares the sequences in order, so they must be sent in the order they
			// were scheduled.
			Assert.Equal(device.Scheduled.Select(n => n.Text), device.Sent.Select(n => n.Text));
			Assert.Contains(Localization.GetText("#DinoPushTextMorning"), device.Sent.Select(n => n.Text));
		}

		[Fact]
		public void AnAdShownLogsItsEvent()
		{
			Boot();
			Tap("Normal", "NewGame", "Slot1", "NoCloud", "Easy", "NoTutorial");
			EngineLoop.Run(2f);
			Tap("CloseOffers", "BtnSettings", "BtnSaveAndExit");
			EngineLoop.Run(2f);

			// The save-and-exit interstitial logs an ADS event whose Interstitial value names the
			// place it was shown.
			Assert.Contains(AppMetrica.Instance.Events, e => e.Key == "ADS" && (string)e.Value["Interstitial"] == "Save_And_Exit");
		}

		[Fact]
		public void TheAdminPanelStaysShutWithTheGateClosed()
		{
			StartIsland(0, true);

			// BuildSettings.isDebug is not set here, unlike the two tests that follow.
			Tap("BtnSettings", "BtnAdmin");

			Assert.False(Shown("PanelAdmin"));
			Assert.False(Shown("Quests"));
		}

		[Fact]
		public void BehindTheGateTheAdminPanelAddsAnItemAndCompletesAQuest()
		{
			BuildSettings.isDebug = true;
			StartIsland(0, true);
			// The rope's index in the items table is used as the dropdown's value, so the dropdown
			// must list items in the table's order.
			var rope = Array.FindIndex(ParseObjects.instance.items.Items, item => item.itemName == "Rope");

			Tap("BtnSettings", "BtnAdmin");
			Player.Do("set", "itemDropDown " + rope);
			Player.Do("set", "itemInputField 7");
			Tap("BtnAddItem", "Quests");
			// The row's quest name is read before the toggle is tapped, to find that quest among
			// the completed ones afterwards.
			var rowQuest = Player.Find("QuestToggle").transform.parent.GetComponent<PanelAdminQuestPrefab>().Obritra.Name;
			Tap("QuestToggle");

			Assert.Equal(7, MyPlayer.instance.items.GetItemCountByTemplateId("Rope"));
			Assert.Contains(ParseObjects.instance.CurrentUserObritras.Completed[0], quest => quest.Name == rowQuest);
		}

		[Fact]
		public void TheAdminHourWithADecimalCommaIsReadAsTyped()
		{
			BuildSettings.isDebug = true;
			StartIsland(0, true);
			var culture = CultureInfo.CurrentCulture;
			var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
			comma.NumberFormat.NumberDecimalSeparator = ",";
			comma.NumberFormat.NumberGroupSeparator = ".";
			// The comma culture makes "12,5" a decimal number. The finally block puts the old
			// culture back even when an assertion fails.
			CultureInfo.CurrentCulture = comma;
			try
			{
				Tap("BtnSettings", "BtnAdmin");
				Player.Do("set", "timeInputField 12,5");
				Tap("BtnSetTime");

				Assert.Equal(12.5f, TOD_Sky.Instance.Cycle.Hour, 1);
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}
		}

		[Fact]
		public void ThePartProgressOfTheTamingAchievementsComesBackAtTheFirstSignIn()
		{
			// The achievements file holds lines of an id and a progress, separated by a tab, for
			// sign-in to read.
			Directory.CreateDirectory(Path.Combine(dataFolder, "gpgs"));
			File.WriteAllLines(Path.Combine(dataFolder, "gpgs", "achievements.txt"), new[] { "ACHIEVEMENT_COLLECTOR_ID\t40", "ACHIEVEMENT_DINOSAURS_LIKE_ME_ID\t20" });

			Boot();

			Assert.Equal(2, GPGSLogin.TameAnimals);
			Assert.Equal(3, GPGSLogin.TameAnimalsId);
		}

		// an interval's music on the island: the hour of the day is 23
		[Fact]
		public void IntervalMusicPlaysInItsHoursAndAnOvernightIntervalAcrossMidnight()
		{
			StartIsland(0, true);
			// At hour 23, an interval that wraps past midnight, such as 22 to 2, covers the hour.
			// One that wraps but starts later, such as 23.5 to 5, does not.
			TOD_Sky.Instance.Cycle.Hour = 23f;
			MyMusic Music(float start, float end)
			{
				// Each music gets a 60-second clip and is registered with the controller as an
				// interval from start to end.
				var music = new GameObject("Music", typeof(AudioSource), typeof(MyMusic)).GetComponent<MyMusic>();
				music.clip = new AudioClip { length = 60f };
				MusicController.instance.musics.Add(new MusicEnterval { clip = music, start = start, end = end });
				return music;
			}
			var evening = Music(20f, 23.5f);
			var overnight = Music(22f, 2f);
			var day = Music(8f, 18f);
			var lateNight = Music(23.5f, 5f);

			// The run gives the controller time to pick the playing intervals. Of the four, only
			// the two that cover 23 should play.
			EngineLoop.Run(1.5f);

			Assert.True(evening.audio.isPlaying);
			Assert.True(overnight.audio.isPlaying);
			Assert.False(day.audio.isPlaying);
			Assert.False(lateNight.audio.isPlaying);
		}

		[Fact]
		public void TheMusicSliderReachesTheMusicAfterItsInstanceIsAskedFor()
		{
			StartIsland(0, true);
			var music = new GameObject("Music", typeof(AudioSource), typeof(MyMusic)).GetComponent<MyMusic>();
			// MyMusic.instance is asked for here, and it gives the new component.
			Assert.Same(music, MyMusic.instance);

			Tap("BtnSettings");
			Player.Do("set", "sliderMusic 0.3");

			Assert.Equal(0.3f, music.audio.volume, 3);
		}

		[Fact]
		public void ASoundWithoutClipsStaysSilentUntilItIsGivenOne()
		{
			var sound = new GameObject("Sound", typeof(AudioSource), typeof(MySound)).GetComponent<MySound>();
			SceneManager.Fill(sound.gameObject);

			// With no clip, play does nothing and the sound stays silent.
			sound.play();
			Assert.False(sound.isPlaying);

			var clip = new AudioClip { name = "Click" };
			sound.clip = clip;
			sound.play();
			Assert.True(sound.isPlaying);
			// Once a clip is set, play puts that same clip on the AudioSource.
			Assert.Same(clip, sound.audio.clip);
		}
	}
}
