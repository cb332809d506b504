// World play, as the host gives it: gather and fight with the action button, the bow and the hit target's HP, animals that
// fight back, death and revive, hunger and the bars' "+" buttons, diving, building and removing, the bed, the map and its
// zoom, the world's cells unloading and loading, and the weather.
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Survival.Tests
{
	/// <summary>
	/// Places the player with SetPosition, runs the engine for set times, and then checks items,
	/// stats and world state.
	/// </summary>
	public class WorldTests : GameTest
	{
		private static MyPlayer Me
		{
			get { return MyPlayer.instance; }
		}

		private static float Stat(StatEnum stat)
		{
			return Me.stats.GetStatValue(stat);
		}

		private static Transform Nearest(string name)
		{
			// Objects are taken only if active and sorted by distance from the player; First
			// throws when no such object exists.
			var at = SceneIsland.instance.player.position;
			return Object.FindObjectsOfType<UniqueObject>().Where(o => o.name == name && o.gameObject.activeInHierarchy)
				.OrderBy(o => Vector3.Distance(o.transform.position, at)).First().transform;
		}

		// the player stands that far south of the target (the animals' west side: ahead of the other animals), facing it
		private static void StandBefore(Transform target, float distance, bool west = false)
		{
			// South is −z and west is −x; LookRotation(−side) turns the player back toward the
			// target. With 1.5 m south, the player stands at the target minus (0, 0, 1.5).
			var side = west ? new Vector3(-1f, 0f, 0f) : new Vector3(0f, 0f, -1f);
			UserControlPerson.instance.SetPosition(target.position + side * distance, Quaternion.LookRotation(-side));
			// A short run lets the new position settle before the test acts.
			EngineLoop.Run(0.3f);
		}

		private static void Equip(string item)
		{
			// Arrows come as 10, so a single shot leaves 9; every other item comes as one.
			Me.AddItem(item, item == "Arrow" ? 10 : 1);
			Me.EquipItem(Me.items.GetItemWithName(item), true);
			// One second of play lets the equipped item take effect.
			EngineLoop.Run(1f);
		}

		[Fact]
		public void HoldingTheActionButtonBeforeABushGathersItsLeaves()
		{
			StartIsland(0, true);
			StandBefore(Nearest("Bush"), 1.5f);
			var leaves = Me.items.GetItemCountByTemplateId("Leaf");

			Player.Do("hold", "btnAction 0 0 3");

			Assert.True(Me.items.GetItemCountByTemplateId("Leaf") > leaves);
		}

		/// <summary>
		/// At 1.5 m the bush is within reach and a tap gathers leaves; at 8 m the same tap gathers
		/// nothing.
		/// </summary>
		[Theory]
		[InlineData(1.5f, true)]
		[InlineData(8f, false)]
		public void ATargetIsWithinReachAtArmsLengthOnly(float distance, bool gathered)
		{
			StartIsland(0, true);
			StandBefore(Nearest("Bush"), distance);
			var leaves = Me.items.GetItemCountByTemplateId("Leaf");

			Player.Do("tap", "btnAction");
			EngineLoop.Run(1f);

			Assert.Equal(gathered, Me.items.GetItemCountByTemplateId("Leaf") > leaves);
		}

		[Fact]
		public void ASwordKillsTheLion()
		{
			StartIsland(0, true);
			Equip("CrystallSword");
			var lion = Nearest("Lion");
			StandBefore(lion, 1.8f);

			Player.Do("hold", "btnAction 0 0 8");

			Assert.Equal(1, Me.statistic.Kills);
			// The lion counts as gone when its object is inactive or the animals record has it
			// despawned.
			Assert.False(lion.gameObject.activeSelf && Me.animals.isNotDespawned(lion.GetComponent<AnimalObject>().uniqueId));
		}

		[Fact]
		public void ABowShotSpendsAnArrowAndHurtsTheLion()
		{
			StartIsland(0, true);
			Equip("Bow");
			Equip("Arrow");
			var lion = Nearest("Lion").GetComponent<AnimalObject>();
			// The player stands 12 m to the lion's west so the arrow flies from a distance.
			StandBefore(lion.transform, 12f, true);

			Player.Do("tap", "btnAction");
			EngineLoop.Run(1f);

			Assert.Equal(9, Me.items.GetItemCountByTemplateId("Arrow"));
			// A value below 150 shows the arrow hurt the lion, and the target bar names it.
			Assert.True(Me.animals.GetAnimal(lion.uniqueId, lion.typeId).hp < 150f);
			Assert.Equal("Lion", Text("TargetHP/textName"));
		}

		[Fact]
		public void ABowShootsNoArrowThatThePoolHasNoBulletFor()
		{
			StartIsland(0, true);
			Equip("Bow");
			Equip("Arrow");
			// The first shot spends one arrow and shows the bow fires while the pool still has a
			// bullet.
			Player.Do("tap", "btnAction");
			EngineLoop.Run(1f);
			// the pool has no bullet left for the arrows
			PullObjects.instance.child["Arrow"].Clear();
			PullObjects.instance.loadPrefab["Arrow"] = null;

			Player.Do("tap", "btnAction");
			EngineLoop.Run(1f);

			// The second tap fires nothing, so the count stays at 9 from the first shot.
			Assert.Equal(9, Count("Arrow"));
		}

		[Fact]
		public void TheAutoTargetTakesNoBushBehindThePlayer()
		{
			StartIsland(0, true);
			var bush = Nearest("Bush");
			// The player stands 1.5 m south of the bush facing south, so the bush is behind him.
			UserControlPerson.instance.SetPosition(bush.position + new Vector3(0f, 0f, -1.5f), Quaternion.LookRotation(new Vector3(0f, 0f, -1f)));
			EngineLoop.Run(0.3f);

			Player.Do("tap", "btnAction");
			EngineLoop.Run(1f);

			Assert.Equal(0, Count("Leaf"));
		}

		[Fact]
		public void ABushPointedAtAfterABoxOfDroppedItemsIsGathered()
		{
			StartIsland(0, true);
			var bush = Nearest("Bush");
			// berries dropped 6 m west of the bush: the auto target takes their box
			UserControlPerson.instance.SetPosition(bush.position + new Vector3(-6f, 0f, -1.5f), Quaternion.identity);
			EngineLoop.Run(0.3f);
			Tap("BtnInventory", "Item_0_0", "btnDrop", "CloseButton");
			// The player now stands 1.5 m west and 1 m south of the bush, nearer the bush than the
			// dropped box.
			UserControlPerson.instance.SetPosition(bush.position + new Vector3(-1.5f, 0f, -1f), Quaternion.identity);
			EngineLoop.Run(0.3f);
			// a finger on the bush, beside the player as the camera sees it
			var finger = new PointerEventData(null) { position = Camera.main.WorldToScreenPoint(bush.position + Vector3.up * 0.2f) };
			// Pressing on the bush in screen space points it out, so the action goes to the bush
			// and not to the box.
			SceneController.instance.panelInteraction.OnPointerDown(finger);

			Player.Do("tap", "btnAction");
			EngineLoop.Run(1f);

			Assert.True(Count("Leaf") > 0);
		}

		[Fact]
		public void AnArmoursStatOfAtMostOneCountsWhenWorn()
		{
			StartIsland(0, true);
			// The LeafArmor's defence is set to 0.5 for this test, a value of at most one.
			ParseObjects.instance.items.GetTemplate("LeafArmor").stats = new[] { new ItemStat { name = StatEnum.DEFENSE, value = 0.5f } };

			Equip("LeafArmor");

			Assert.Equal(0.5f, Stat(StatEnum.DEFENSE));
		}

		[Fact]
		public void TheLionKillsThePlayerOnceAndAVideoRevivesHim()
		{
			// The ads are initialised first so a revive video can be shown after the death.
			MyAppodeal.instance.Init();
			StartIsland(0, true);
			StandBefore(Nearest("Lion"), 1.5f);

			// Twenty seconds beside the lion are enough for a death; six more seconds show that
			// the count stays at one.
			EngineLoop.Run(20f);
			Assert.True(Player.Find("BtnResurrect").activeInHierarchy);
			EngineLoop.Run(6f);
			Assert.Equal(1, Me.statistic.Deads);

			Player.Do("tap", "BtnResurrect");

			Assert.Equal(Stat(StatEnum.MAX_HP), Stat(StatEnum.HP));
			Assert.False(SceneController.instance.panelDie.gameObject.activeSelf);
			Assert.Contains(Ads.AdsSdk.ShownAds, ad => ad.Value == "Resurrect");
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void FoodDrainsAndTheHPPlusGivesFullHPForAWatchedVideoOnly(bool videoLoaded)
		{
			// Without initialised ads no video can be watched, so HP stays short of its maximum
			// and the add-stat panel stays open.
			if (videoLoaded)
			{
				MyAppodeal.instance.Init();
			}
			StartIsland(0, true);
			var food = Stat(StatEnum.FOOD);
			// Taking 60 HP leaves something for the plus button to restore; three seconds of play
			// show food going down.
			Me.AddHP(-60f);
			EngineLoop.Run(3f);
			Assert.True(Stat(StatEnum.FOOD) < food);

			Player.Do("tap", "HPAddButton");
			Player.Do("tap", "BtnYes");

			Assert.Equal(videoLoaded, Stat(StatEnum.HP) == Stat(StatEnum.MAX_HP));
			Assert.Equal(!videoLoaded, SlidersController.Instance.panelAddStat.activeSelf);
		}

		[Fact]
		public void UnderWaterOxygenFallsAndThenHP()
		{
			StartIsland(0, true);
			// 60 m south of the spawn point is water, where the player can dive.
			UserControlPerson.instance.SetPosition(GetSpawnPoint.GetPoint() + new Vector3(0f, 0f, -60f), Quaternion.identity);
			EngineLoop.Run(1f);

			Player.Do("hold", "BtnMoveDown 0 0 3");
			var oxygen = Stat(StatEnum.OXYGEN);
			Assert.True(oxygen < Stat(StatEnum.MAX_OXYGEN));
			Assert.True(Player.Find("sliderOxygen").GetComponent<UnityEngine.UI.Slider>().value < 1f);
			// With oxygen at zero, two seconds under water are enough to lose HP.
			Me.AddOxygen(-oxygen);
			EngineLoop.Run(2f);

			Assert.True(Stat(StatEnum.HP) < Stat(StatEnum.MAX_HP));
		}

		[Fact]
		public void SurfacingAtMediumQualityBringsBackTheFog()
		{
			StartIsland(0, true);
			Tap("BtnSettings");
			// The quality dropdown is set to index 1 before the fog is read, so the fog compared
			// later is the one that setting gives.
			Player.Do("set", "dropdownQuality 1");
			Tap("CloseButton");
			var fog = (RenderSettings.fogColor, RenderSettings.fogDensity, RenderSettings.fogMode);
			UserControlPerson.instance.SetPosition(GetSpawnPoint.GetPoint() + new Vector3(0f, 0f, -60f), Quaternion.identity);
			EngineLoop.Run(1f);

			Player.Do("hold", "BtnMoveDown 0 0 3");
			Player.Do("hold", "BtnMoveUp 0 0 5");

			// After diving and then surfacing, colour, density and mode must all equal their
			// values before the dive.
			Assert.Equal(fog, (RenderSettings.fogColor, RenderSettings.fogDensity, RenderSettings.fogMode));
		}

		// build mode as the bag's Use opens it
		private static void Build(string item)
		{
			// One of the item is added so the building has something to place; BtnBuild places it
			// and closing the panel leaves build mode.
			Me.AddItem(item, 1);
			SceneController.instance.panelBuilding.Show(Me.items.GetItemWithName(item));
			Player.Do("tap", "BtnBuild");
			Player.Do("tap", "PanelBuilding/BtnClose");
		}

		[Fact]
		public void AFirecampIsBuiltAndBurnsOutWhenItsTimeIsUp()
		{
			StartIsland(0, true);

			Build("Firecamp");
			// Single also requires exactly one building; placing the firecamp uses up the item.
			var fire = Assert.Single(SceneIsland.instance.spawnBuildingController.buildings);
			Assert.Equal("House", fire.tag);
			Assert.Equal(0, Me.items.GetItemCountByTemplateId("Firecamp"));
			// Adding 600 seconds of play time and letting 5.5 seconds pass brings the firecamp to
			// the end of its time.
			Me.statistic.AddTime(600);
			EngineLoop.Run(5.5f);

			Assert.Empty(SceneIsland.instance.spawnBuildingController.buildings);
			Assert.False(fire.gameObject.activeInHierarchy);
		}

		[Fact]
		public void ATapInBuildModePicksAFirecampAndRemoveTakesItBack()
		{
			StartIsland(0, true);
			// Remove before anything is chosen or picked does nothing
			Tap("BtnBuildMode", "BtnRemove");
			// An extra firecamp is added so one stays in the bag after building; removing the
			// placed one brings the count to 2.
			Me.AddItem("Firecamp", 1);
			Build("Firecamp");
			var fire = Assert.Single(SceneIsland.instance.spawnBuildingController.buildings).transform;
			SceneController.instance.panelBuilding.Show(Me.items.GetItemWithName("Firecamp"));
			// where a tap on the screen's corner meets the ground, seen from the camera behind the player
			UserControlPerson.instance.SetPosition(fire.position + new Vector3(26.3f, 0f, -0.9f), Quaternion.identity);
			EngineLoop.Run(1f);

			Player.Do("tap", "panelOnPointerEvent");
			Player.Do("tap", "BtnRemove");

			Assert.Empty(SceneIsland.instance.spawnBuildingController.buildings);
			Assert.Equal(2, Me.items.GetItemCountByTemplateId("Firecamp"));
		}

		[Fact]
		public void ABedOnTheIdOfARemovedFirecampOutlastsTheFirecampsTime()
		{
			StartIsland(0, true);
			Me.AddItem("Firecamp", 1);
			Build("Firecamp");
			var fire = Assert.Single(SceneIsland.instance.spawnBuildingController.buildings).transform;
			SceneController.instance.panelBuilding.Show(Me.items.GetItemWithName("Firecamp"));
			UserControlPerson.instance.SetPosition(fire.position + new Vector3(26.3f, 0f, -0.9f), Quaternion.identity);
			EngineLoop.Run(1f);
			// The firecamp is picked and removed before the bed is built in its place.
			Tap("panelOnPointerEvent", "BtnRemove", "PanelBuilding/BtnClose");
			Build("Bed");
			var bed = Assert.Single(SceneIsland.instance.spawnBuildingController.buildings);

			Me.statistic.AddTime(600);
			EngineLoop.Run(5.5f);

			// The same bed is still the only building after the 600 seconds that ended the
			// firecamp, so it does not take over that timer.
			Assert.Same(bed, Assert.Single(SceneIsland.instance.spawnBuildingController.buildings));
			Assert.True(bed.gameObject.activeInHierarchy);
		}

		[Fact]
		public void SleepingInABedMakesItTheRevivePoint()
		{
			StartIsland(0, true);
			Build("Bed");
			var bed = Assert.Single(SceneIsland.instance.spawnBuildingController.buildings).transform;
			StandBefore(bed, 1.5f);

			Player.Do("tap", "btnAction");
			Player.Do("tap", "BtnSave");
			// The bed position saved is where the player stood: 1.5 m south of the bed.
			Assert.Equal(bed.position - new Vector3(0f, 0f, 1.5f), Me.bedPosition);
			UserControlPerson.instance.SetPosition(GetSpawnPoint.GetPoint(), Quaternion.identity);
			// Losing 1000 HP kills the player so the move-to-bed button is offered.
			Me.AddHP(-1000f);
			Player.Do("tap", "BtnMoveToBed");

			Assert.Equal(Me.bedPosition, UserControlPerson.instance.position);
			Assert.Equal(Stat(StatEnum.MAX_HP), Stat(StatEnum.HP));
		}

		[Fact]
		public void TheMapShowsTheBedAndNoGraveBeforeADeathAndZoomsIn()
		{
			StartIsland(0, true);
			// The bed is placed at the spawn point so the map has a bed to show; no death has
			// happened, so it has no grave.
			Me.bedPosition = GetSpawnPoint.GetPoint();

			Player.Do("tap", "BtnMap");
			Player.Do("set", "Zoom 2");

			var map = Player.Find("panelMap").transform;
			Assert.True(map.Find("Content/Bed").gameObject.activeSelf);
			Assert.False(map.Find("Content/Grave").gameObject.activeSelf);
			// Setting the zoom to 2 scales the map's content by 2.
			Assert.Equal(2f, map.Find("Content").localScale.x);
		}

		[Fact]
		public void TheStartCellUnloadsFarAwayAndLoadsAgainOnTheWayBack()
		{
			StartIsland(0, true);
			var spawn = GetSpawnPoint.GetPoint();
			// the least view distance, which unloads a cell 375 m away
			Tap("BtnSettings", "toggleAutoDistance");
			Player.Do("set", "sliderAutoDistance 0");
			Tap("CloseButton");

			// 400 m is more than 375 m, so the start cell with its bushes unloads at the least
			// view distance.
			UserControlPerson.instance.SetPosition(spawn + new Vector3(0f, 0f, 400f), Quaternion.identity);
			EngineLoop.Run(2f);
			Assert.DoesNotContain(Object.FindObjectsOfType<UniqueObject>(), o => o.name == "Bush");
			UserControlPerson.instance.SetPosition(spawn, Quaternion.identity);
			EngineLoop.Run(2f);

			Assert.Contains(Object.FindObjectsOfType<UniqueObject>(), o => o.name == "Bush");
		}

		[Fact]
		public void RainStartsAndStops()
		{
			StartIsland(0, true);
			var weather = Object.FindObjectOfType<TOD_Weather>();

			// Each run lasts one second past the weather's timer so a change comes within it: rain
			// starts, then stops, and two changes are counted.
			EngineLoop.Run(weather.timer + 1f);
			Assert.True(weather.isRainNow);
			EngineLoop.Run(weather.timer + 1f);

			Assert.False(weather.isRainNow);
			Assert.Equal(2, weather.countWeather);
		}
	}
}
