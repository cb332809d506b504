/*
 * Keeps player statistics as PlayerPrefs counters and mirrors them to Google Play Games
 * leaderboards and achievements. Every counter setter saves the value at once and then reports it,
 * and each report first checks that the local user is signed in, so changes made while signed out
 * are stored but not sent. Init activates the Play Games platform and starts sign-in. On the first
 * successful sign-in, while LaunchGame is still 0, remote scores and achievement progress are
 * pulled back into the counters through the same setters. Extra PlayerPrefs keys remember what the
 * service last confirmed, so achievement updates are not sent twice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using GooglePlayGames;
using Balance = Survival.Balance;
using Currency = Survival.Currency;


public class GPGSLogin : MonoBehaviour {

	/// <summary>
	/// Gates the extra debug logging in the report and increment paths.
	/// </summary>
	static bool isLoging = false;

	void Start () {
		// Amazon builds skip platform setup and sign-in entirely.
		if (BuildSettings.Market != TargetMarket.AMAZON)
			Init();
		
	}

	public void BtnShowLeaderboardUI()
	{
		ShowLeaderboardUI();
	}

	public void BtnShowAchivmentUI()
	{
		ShowAchivmentUI();
	}
	//----------------------------------

	public static bool authenticated
	{
		get
		{
			// The Update, ReportProgress and IncrementAchievement paths and both Show methods
			// check this before doing anything.
			return Social.localUser.authenticated;
		}
	}

	//-----------------------------------
	#region Leaderboard

	public static int Deads
	{
		get { return PlayerPrefs.GetInt("GPGSDeads", 0); }
		// Setter pattern shared by the counters below: write the key, flush PlayerPrefs, then push
		// the new value to its leaderboard. Assigning a score loaded from the service therefore
		// also re-reports it.
		set
		{
			PlayerPrefs.SetInt("GPGSDeads", value);
			PlayerPrefs.Save();
			UpdateDeads();
		}
	}

	public static int Kills
	{
		get { return PlayerPrefs.GetInt("GPGSKills", 0); }
		set
		{
			PlayerPrefs.SetInt("GPGSKills", value);
			PlayerPrefs.Save();
			UpdateKills();
			// Kills feeds both its leaderboard and the two kill achievements.
			UpdateAchivmentKills();
		}
	}

	public static int Builds
	{
		get { return PlayerPrefs.GetInt("GPGSBuilds", 0); }
		set
		{
			PlayerPrefs.SetInt("GPGSBuilds", value);
			PlayerPrefs.Save();
			UpdateBuilds();
		}
	}

	public static int CraftItem
	{
		get { return PlayerPrefs.GetInt("GPGSCraftItem", 0); }
		set
		{
			PlayerPrefs.SetInt("GPGSCraftItem", value);
			PlayerPrefs.Save();
			UpdateCraftItem();
		}
	}

	public static long TimeM
	{
		// Stored through PlayerPrefsX as a long, unlike the int counters, and reported as a long
		// score.
		get { return PlayerPrefsX.GetLong("GPGSTimeM", 0); }
		set
		{
			PlayerPrefsX.SetLong("GPGSTimeM", value);
			PlayerPrefs.Save();
			UpdateTime();
		}
	}

	public static int Day
	{
		get { return PlayerPrefs.GetInt("GPGSDay", 0); }
		set
		{
			PlayerPrefs.SetInt("GPGSDay", value);
			PlayerPrefs.Save();
			UpdateDay();
			// Day also drives the three survival-day achievements.
			UpdateAchivmentDay();
		}
	}
	#endregion

	#region Achivment

	public static int LaunchGame
	{
		get { return PlayerPrefs.GetInt("GPGSLaunchGame", 0); }
		set
		{
			// Counters in this region feed achievements only, not leaderboards.
			PlayerPrefs.SetInt("GPGSLaunchGame", value);
			PlayerPrefs.Save();
			UpdateAchivmentLaunchGame();
		}
	}

	public static int TameAnimals
	{
		get { return PlayerPrefs.GetInt("GPGSTameAnimals", 0); }
		set
		{
			PlayerPrefs.SetInt("GPGSTameAnimals", value);
			PlayerPrefs.Save();
			UpdateAchivmentTameAnimals();
		}
	}

	public static int TameAnimalsId
	{
		get { return PlayerPrefs.GetInt("GPGSTameAnimalsId", 0); }
		set
		{
			PlayerPrefs.SetInt("GPGSTameAnimalsId", value);
			PlayerPrefs.Save();
			UpdateAchivmentTameAnimalsId();
		}
	}

	public static int BuyItem
	{
		get { return PlayerPrefs.GetInt("GPGSBuyItem", 0); }
		set
		{
			PlayerPrefs.SetInt("GPGSBuyItem", value);
			PlayerPrefs.Save();
			UpdateAchivmentBuyItem();
		}
	}

	public static int ShootCount
	{
		get { return PlayerPrefs.GetInt("GPGSShootCount", 0); }
		set
		{
			PlayerPrefs.SetInt("GPGSShootCount", value);
			PlayerPrefs.Save();
			UpdateAchivmentShootCount();
		}
	}
	#endregion
	//------------------------------------



	public static void Init()
	{
		// Enable debugging output (recommended)
		PlayGamesPlatform.DebugLogEnabled = true;
		// Create client configuration
		GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new
			GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder()
			.EnableSavedGames().Build();
		// Initialize and activate the platform
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.Activate();

		// Sign-in starts right after activation, so Social.localUser is the Play Games user from
		// here on.
		Login();
	}


	public static void Login()
	{
		MyDebug.Log("GPGS Login");
		// в этот момент всплывает окошко
		MyAppodeal.SetShow(true);
		// Authentication is asynchronous; AuthenticateCallBack receives the outcome.
		Social.localUser.Authenticate(AuthenticateCallBack);
	}

	private static void AuthenticateCallBack(bool authenticated)
	{
		if (authenticated)
		{
			// LaunchGame is 0 only before the first successful sign-in recorded in these prefs, so
			// the restore runs once. The loads are asynchronous, and their setters run later.
			if (LaunchGame == 0)
			{
				LoadLeaderboards();
				LoadAchivments();
			}
			// Incrementing after the check means the first sign-in sets LaunchGame to 1 and
			// unlocks the first-launch achievement; the second unlocks the next one.
			LaunchGame++;
		}
		// The login event fires on failure too, carrying false.
		SystemEvents.GPGSLogin(authenticated);
	}

#region Leaderbord
	/// <summary>
	/// Показать таблицу лидеров
	/// </summary>
	public static void ShowLeaderboardUI()
	{
		MyDebug.Log("GPGS ShowLeaderboardUI");
		// When signed out the leaderboard is not shown; this call only starts sign-in, and the
		// player has to press again.
		if (!authenticated)
		{
			Login();
			return;
		}

		WorldEvents.EventStartLoading();
		// в этот момент всплывает окошко
		MyAppodeal.SetShow(true);
		Social.ShowLeaderboardUI();
	}


	static void UpdateDeads()
	{
		if (!authenticated)
			return;
		try
		{
			// Any exception from the report is swallowed, so it does not propagate into the setter
			// that triggered it.
			Social.ReportScore(Deads, "LEADERBOARD_DEADS_ID", UpdateLeaderboardCallBack);
		}
		catch { }
	}

	static void UpdateKills()
	{
		if (!authenticated)
			return;

		try
		{
			Social.ReportScore(Kills, "LEADERBOARD_KILLS_ID", UpdateLeaderboardCallBack);
		}
		catch { }
	}

	static void UpdateBuilds()
	{
		if (!authenticated)
			return;

		try
		{
			Social.ReportScore(Builds, "LEADERBOARD_BUILDS_ID", UpdateLeaderboardCallBack);
		}
		catch { }
	}

	static void UpdateCraftItem()
	{
		if (!authenticated)
			return;

		try
		{
			Social.ReportScore(CraftItem, "LEADERBOARD_CRAFT_ITEM_ID", UpdateLeaderboardCallBack);
		}
		catch { }
	}

	static void UpdateTime()
	{
		if (!authenticated)
			return;

		try
		{
			Social.ReportScore(TimeM, "LEADERBOARD_TIME_ID", UpdateLeaderboardCallBack);
		}
		catch { }
	}

	static void UpdateDay()
	{
		if (!authenticated)
			return;

		try
		{
			Social.ReportScore(Day, "LEADERBOARD_DAY_ID", UpdateLeaderboardCallBack);
		}
		catch { }
	}

	// Отправка результата
	static void UpdateLeaderboardCallBack(bool result)
	{
		// The result is only logged; a failed score report is not retried until the counter is set
		// again.
		if (isLoging)
			MyDebug.Log("Leaderboard ReportScore is " + result);
	}

	//--------------------------------------

	static void LoadLeaderboards()
	{
		// Called only from the first successful sign-in; each load writes through a counter
		// setter, which saves and re-reports the value.
		LoadDeads();
		LoadKills();
		LoadBuilds();
		LoadCraftItem();
		LoadTimeM();
		LoadDay();
	}

	static void LoadDeads()
	{
		// Requests one player-centered entry of the public all-time board and takes the player's
		// own score, narrowed to int. It overwrites the local count unconditionally, even when the
		// local value is higher.
		PlayGamesPlatform.Instance.LoadScores(
		"LEADERBOARD_DEADS_ID",
		GooglePlayGames.BasicApi.LeaderboardStart.PlayerCentered,
		1,
		GooglePlayGames.BasicApi.LeaderboardCollection.Public,
		GooglePlayGames.BasicApi.LeaderboardTimeSpan.AllTime,
		(data) => {
			Deads = (int)data.PlayerScore.value;
		});
	}

	static void LoadKills()
	{
		PlayGamesPlatform.Instance.LoadScores(
		"LEADERBOARD_KILLS_ID",
		GooglePlayGames.BasicApi.LeaderboardStart.PlayerCentered,
		1,
		GooglePlayGames.BasicApi.LeaderboardCollection.Public,
		GooglePlayGames.BasicApi.LeaderboardTimeSpan.AllTime,
		(data) => {
			Kills = (int)data.PlayerScore.value;
		});
	}

	static void LoadBuilds()
	{
		PlayGamesPlatform.Instance.LoadScores(
		"LEADERBOARD_BUILDS_ID",
		GooglePlayGames.BasicApi.LeaderboardStart.PlayerCentered,
		1,
		GooglePlayGames.BasicApi.LeaderboardCollection.Public,
		GooglePlayGames.BasicApi.LeaderboardTimeSpan.AllTime,
		(data) => {
			Builds = (int)data.PlayerScore.value;
		});
	}

	static void LoadCraftItem()
	{
		PlayGamesPlatform.Instance.LoadScores(
		"LEADERBOARD_CRAFT_ITEM_ID",
		GooglePlayGames.BasicApi.LeaderboardStart.PlayerCentered,
		1,
		GooglePlayGames.BasicApi.LeaderboardCollection.Public,
		GooglePlayGames.BasicApi.LeaderboardTimeSpan.AllTime,
		(data) => {
			CraftItem = (int)data.PlayerScore.value;
		});
	}

	static void LoadTimeM()
	{
		PlayGamesPlatform.Instance.LoadScores(
		"LEADERBOARD_TIME_ID",
		GooglePlayGames.BasicApi.LeaderboardStart.PlayerCentered,
		1,
		GooglePlayGames.BasicApi.LeaderboardCollection.Public,
		GooglePlayGames.BasicApi.LeaderboardTimeSpan.AllTime,
		(data) => {
			TimeM = (int)data.PlayerScore.value;
		});
	}

	static void LoadDay()
	{
		PlayGamesPlatform.Instance.LoadScores(
		"LEADERBOARD_DAY_ID",
		GooglePlayGames.BasicApi.LeaderboardStart.PlayerCentered,
		1,
		GooglePlayGames.BasicApi.LeaderboardCollection.Public,
		GooglePlayGames.BasicApi.LeaderboardTimeSpan.AllTime,
		(data) => {
			Day = (int)data.PlayerScore.value;
		});
	}
#endregion
	//------------------------------------------------
	#region Achivment

	/// <summary>
	/// Показать достижение
	/// </summary>
	public static void ShowAchivmentUI()
	{
		MyDebug.Log("GPGS ShowAchivmentUI");

		// Same sign-in-first behaviour as ShowLeaderboardUI.
		if (!authenticated)
		{
			Login();
			return;
		}

		WorldEvents.EventStartLoading();
		// в этот момент всплывает окошко
		MyAppodeal.SetShow(true);
		Social.ShowAchievementsUI();
	}

#region Game

	//Продвижение в игре
	static void UpdateAchivmentLaunchGame()
	{
		// The thresholds are checked independently, so a count of 2 or more sends both;
		// ReportProgress drops any unlock that was already confirmed.
		if (LaunchGame >= 1)
			ReportProgress("ACHIEVEMENT_PIONEER_ID", "achievement_pioneer");
		if (LaunchGame >= 2)
			ReportProgress("ACHIEVEMENT_WELCOME_BACK_ID", "achievement_welcome_back");
	}
	#endregion

	public static void NewTameAnimals(int id)
	{
		// TameAnimals counts every taming. TameAnimalsId counts distinct ids, which are tracked in
		// an int array under a separate PlayerPrefs key.
		TameAnimals++;

		List<int> List = new List<int>(PlayerPrefsX.GetIntArray("TameAnimalsID", 0, 0));
		// An id is appended and the distinct counter raised only when the id is not yet in the
		// stored list; e.g. taming ids 3, 3 and 7 gives TameAnimals 3 and TameAnimalsId 2.
		if (List.Count == 0 || List.FindIndex((r)=> { return r == id; }) == -1)
		{
			List.Add(id);
			PlayerPrefsX.SetIntArray("TameAnimalsID", List.ToArray());
			PlayerPrefs.Save();
			TameAnimalsId++;
		}
		
	}

	static void UpdateAchivmentTameAnimals()
	{
		if (TameAnimals >= 1)
			ReportProgress("ACHIEVEMENT_FOR_TAMING_ID", "achievement_for_taming");
		// Collector needs 5 tamings; IncrementAchievement caps the count at 5 and sends only the
		// part not yet confirmed.
		IncrementAchievement("ACHIEVEMENT_COLLECTOR_ID", TameAnimals, 5, "achievement_collector");
	}

	static void UpdateAchivmentTameAnimalsId()
	{
		IncrementAchievement("ACHIEVEMENT_DINOSAURS_LIKE_ME_ID", TameAnimalsId, 15, "achievement_dinosaurs_like_me");
	}

	//Покупка
	static void UpdateAchivmentBuyItem()
	{
		if (BuyItem >= 1)
			ReportProgress("ACHIEVEMENT_VIP_PLAYER_ID", "achievement_vip_player");
	}

	//Убил
	static void UpdateAchivmentKills()
	{
		IncrementAchievement("ACHIEVEMENT_YOUNG_HUNTER_ID", Kills, 25, "achievement_young_hunter");
		IncrementAchievement("ACHIEVEMENT_CUTTHROAT_ID", Kills, 50, "achievement_cutthroat");
	}

	//Дни выживания
	static void UpdateAchivmentDay()
	{
		IncrementAchievement("ACHIEVEMENT_BEGINNING_OF_THE_PATH_ID", Day, 5, "achievement_the_beginning_of_the_path");
		IncrementAchievement("ACHIEVEMENT_FIGHTER_ID", Day, 50, "achievement_fighter");
		IncrementAchievement("ACHIEVEMENT_SURVIVOR_80_LEVEL_ID", Day, 80, "achievement_survivor_80_level");
	}

	//Яйца
	public static void UpdateAchivmentResourcesTypeCount(int type, int count)
	{
		Debug.Log("UpdateAchivmentResourcesTypeCount " + type + " " + count);
		// Only type 9 is tracked; other types are logged and ignored. count is a running total,
		// and each tier caps it on its own; e.g. count 20 completes the 5 and 15 tiers and sends
		// 20 to the 30 and 50 tiers.
		switch (type)
		{
			case 9:
				// Each tier passes a reward that runs once the service confirms the step reaching
				// its cap: 2, 3, 5 and 10 crystal eggs for 5, 15, 30 and 50.
				IncrementAchievement("ACHIEVEMENT_CRYSTAL_COLLECTOR_ID",
					count, 5, "achievement_crystal_collector", Collect5LayingEggsReward);
				IncrementAchievement("ACHIEVEMENT_CRYSTAL_COLLECTOR_LEVEL_2_ID",
						count, 15, "achievement_crystal_collector__level_2", Collect15LayingEggsReward);
				IncrementAchievement("ACHIEVEMENT_CRYSTAL_COLLECTOR_LEVEL_3_ID",
					count, 30, "achievement_crystal_collector__level_3", Collect30LayingEggsReward);
				IncrementAchievement("ACHIEVEMENT_CRYSTAL_COLLECTOR_LEVEL_4_ID",
						count, 50, "achievement_crystal_collector__level_4", Collect50LayingEggsReward);
				break;
		}
	}

	private static void Collect5LayingEggsReward()
	{
		Balance.Add(Currency.CRYSTAL_EGG, 2);
	}

	private static void Collect15LayingEggsReward()
	{
		Balance.Add(Currency.CRYSTAL_EGG, 3);
	}

	private static void Collect30LayingEggsReward()
	{
		Balance.Add(Currency.CRYSTAL_EGG, 5);
	}

	private static void Collect50LayingEggsReward()
	{
		Balance.Add(Currency.CRYSTAL_EGG, 10);
	}

	//Убийство
	public static void UpdateAchivmentKillsTypeCount(int type, int count)
	{
		// Kill type ids are matched exactly; any other type is ignored.
		switch (type)
		{
			case 1010:
				IncrementAchievement("ACHIEVEMENT_I_NEED_YOUR_FUR_ID",
					count,
					10, "achievement_i_need_your_fur");
				break;
			case 1009:
				IncrementAchievement("ACHIEVEMENT_RAGE_HAS_WON_ID",
					count,
					10, "achievement_rage_has_won");
				break;
			case 1006:
				IncrementAchievement("ACHIEVEMENT_LOCK_STOCK_ID",
					count,
					2, "achievement_lock_stock_and_two_pterodactyls");
				break;
		}
	}


	public static void UpdateAchivmentCreateItem(Dictionary<string, int> CreateDict)
	{
		//Огонь
		if (CreateDict.ContainsKey("Torch") ||
			CreateDict.ContainsKey("Firecamp") ||
			CreateDict.ContainsKey("WallInteriorTorch"))
		{
			// Each fire item counts at most 1, so the goal of 3 is reached only when all three
			// kinds appear in the dictionary with a count of at least 1.
			int OgonCount = 0;
			OgonCount += GetCountCreateItem(CreateDict, "Torch", 1);
			OgonCount += GetCountCreateItem(CreateDict, "Firecamp", 1);
			OgonCount += GetCountCreateItem(CreateDict, "WallInteriorTorch", 1);
			IncrementAchievement("ACHIEVEMENT_RESTRAIN_INNER_FIRE_ID",
				OgonCount, 3, "achievement_restrain_inner_fire");
		}
		//Коллекционер листиков
		if (CreateDict.ContainsKey("Leaf") ||
			CreateDict.ContainsKey("Berries"))
		{

			// Leaf and Berries are each capped at 30, so the goal of 60 needs 30 of each.
			int LeafCount = 0;
			LeafCount += GetCountCreateItem(CreateDict, "Leaf", 30);
			LeafCount += GetCountCreateItem(CreateDict, "Berries", 30);
			IncrementAchievement("ACHIEVEMENT_COLLECTOR_2_ID",
					LeafCount, 60, "achievement_collector");
		}
		//Ягоды
		if (CreateDict.ContainsKey("Berries"))
		{
			// Berries alone count here, capped at the goal of 80.
			int BerriesCount = GetCountCreateItem(CreateDict, "Berries", 80);
			IncrementAchievement("ACHIEVEMENT_MASTER_OF_POTIONMAKING_ID",
				BerriesCount, 80, "achievement_master_of_potionmaking");
		}
	}

	//Ранения
	public static void UpdateAchivmentGetDamage()
	{
		ReportProgress("ACHIEVEMENT_SKIN_OF_STONE_ID", "achievement_skin_of_stone");
	}

	// Завершение строительства Нью
	public static void UpdateAchivmentBuilder(Vector3 pos)
	{
		// Works on the blocks GetBuildBlock returns for this position and 200. Each group below
		// needs its x00 id, one of its x05 to x07 ids and its x08 id to be present at the same
		// time.
		List<Survival.Building.BuildBlock> List = SceneIsland.instance.spawnBuildingController.GetBuildBlock(pos, 200);
		//tree
		if (FindBlockIds(List, 2000100))
		{
			if (FindBlockIds(List, 2000105) || FindBlockIds(List, 2000106) || FindBlockIds(List, 2000107))
			{
				if (FindBlockIds(List, 2000108))
				{
					ReportProgress("ACHIEVEMENT_FORESTER_ID", "achievement_forester");
				}
			}
		}
		//stone
		if (FindBlockIds(List, 2000200))
		{
			if (FindBlockIds(List, 2000205) || FindBlockIds(List, 2000206) || FindBlockIds(List, 2000207))
			{
				if (FindBlockIds(List, 2000208))
				{
					ReportProgress("ACHIEVEMENT_MASON_ID", "achievement_mason");
				}
			}
		}
		//Metal
		if (FindBlockIds(List, 2000400))
		{
			if (FindBlockIds(List, 2000405) || FindBlockIds(List, 2000406) || FindBlockIds(List, 2000407))
			{
				if (FindBlockIds(List, 2000408))
				{
					ReportProgress("ACHIEVEMENT_ARCHITECT_ID", "achievement_architect");
				}
			}
		}
		//Dino
		if (FindBlockIds(List, 2000600))
		{
			if (FindBlockIds(List, 2000605) || FindBlockIds(List, 2000606) || FindBlockIds(List, 2000607))
			{
				if (FindBlockIds(List, 2000608))
				{
					ReportProgress("ACHIEVEMENT_SCARED_OF_DINOSAURS_ID",
						"achievement_im_not_a_coward_but_im_scared_of_dinosaurs");
				}
			}
		}
	}

	//Выстрелы
	static void UpdateAchivmentShootCount()
	{
		// The count is capped at the goal of 100 before it is sent.
		IncrementAchievement("ACHIEVEMENT_SHOOTER_ID",
				ShootCount, 100, "achievement_shooter"); 
	}

	public static void UpdateAchivmentKillsThisBow()
	{
		ReportProgress("ACHIEVEMENT_DEADLY_HANDSOME_ID", "achievement_deadly_handsome");
	}

	public static void UpdateAchivmentSetSavePoint()
	{
		ReportProgress("ACHIEVEMENT_I_WILL_BRING_PEACE_ID",
		"achievement_i_will_bring_peace_for_you");
	}


	//Отправка одного простого достижения
	static void ReportProgress(string achievementId, string achievementName)
	{
		if(isLoging)
			MyDebug.Log("ReportProgress " + achievementName + " " + achievementId);

		if (!authenticated)
			return;

		// This key records that the service confirmed the unlock, so later calls return before any
		// platform call.
		string key = "ReportProgress_" + achievementId;
		bool getBoL = PlayerPrefsX.GetBool(key, false);
		if (getBoL)
			return;

		try
		{
			// 100 percent unlocks in one step. The flag is set only on success, so a failed unlock
			// is tried again on the next call.
			Social.ReportProgress(achievementId, 100.0f, (bool result) => {
				if (isLoging)
					MyDebug.Log("Achivment ReportScore is " + result);
				if (result)
				{
					PlayerPrefsX.SetBool(key, true);
					PlayerPrefs.Save();
				}
			});
		}
		catch { }
	}

	//Достижения с уровнями
	static void IncrementAchievement(string achievementId, float steps, float maxStep, string achievementName,
		Action RewardAction = null)
	{
		if (isLoging)
			MyDebug.Log("IncrementAchievement " + achievementName + " " + achievementId + " " + steps + " " + maxStep);

		// When signed out nothing is stored, so the whole gap is sent at the next signed-in call.
		if (!authenticated)
			return;

		// Steps are capped so progress past the goal is never sent; e.g. Kills 30 against a goal
		// of 25 is sent as 25.
		if (steps > maxStep)
			steps = maxStep;

		string key = "IncrementAchievement_" + achievementId;
		float GetFloat = PlayerPrefs.GetFloat(key, 0);
		// Only the gap above the last confirmed value is sent, truncated to int; e.g. a stored 3
		// with steps 7 sends 4 and stores 7 on success.
		int outSteps = (int)(steps - GetFloat);

		// A zero or negative gap sends nothing; this happens, for example, when a restore has
		// lowered the counter.
		if (outSteps <= 0)
			return;

		PlayGamesPlatform.Instance.IncrementAchievement(
			achievementId, // uses the achievement ID obtained by the Developer Console
			outSteps, // increment the achievement by the number of times the event occurs
			(bool result) => {
			if (isLoging)
				MyDebug.Log("Achivment IncrementAchievement is " + result);
			if (result)
			{
				// The reward runs only when the confirmed value equals the cap. Once the cap is
				// stored, later calls find no gap and return before reaching this point.
				if(steps == maxStep && RewardAction != null)
					RewardAction();
				PlayerPrefs.SetFloat(key, steps);
				PlayerPrefs.Save();
			}
		});
	}

	static int GetCountCreateItem(Dictionary<string, int> CreateDict, string name, int max)
	{
		int result = 0;
		// Absent names count 0; present ones are capped at max.
		if (CreateDict.ContainsKey(name))
			result = Mathf.Min(CreateDict[name], max);
		return result;
	}

	static bool FindBlockIds(List<Survival.Building.BuildBlock> blocks, int id)
	{
		return FindBlockIds(blocks, new int[] { id });
	}
	static bool FindBlockIds(List<Survival.Building.BuildBlock> blocks, int[] ids)
	{
		foreach (int id in ids)
		{
			// Every id must match some block's typeId; an empty id array returns true.
			if (blocks.Find((block) => { return block.typeId == id; }) == null)
				return false;
		}
		return true;
	}

	/// <summary>
	/// Восстанавливает прогресс по загруженным из социалки достижениям
	/// </summary>
	static void LoadAchivments()
	{
		// Restores local counters from the service's achievement state. Each case only raises a
		// counter, and raising it through its setter sends the matching achievement update again.
		Social.LoadAchievements((data) => {
			foreach (IAchievement item in data)
			{
				int Progress = 0;

				switch (item.id)
				{
					case "ACHIEVEMENT_PIONEER_ID":
						if (item.completed && LaunchGame < 1)
							LaunchGame = 1;
						break;
					case "ACHIEVEMENT_WELCOME_BACK_ID":
						if (item.completed && LaunchGame < 2)
							LaunchGame = 2;
						break;
					case "ACHIEVEMENT_FOR_TAMING_ID":
						if (item.completed && TameAnimals < 1)
							TameAnimals = 1;
						break;
					case "ACHIEVEMENT_COLLECTOR_ID":
						// Percent is mapped back to steps out of 5; e.g. 60% gives 3 tamings.
						Progress = Mathf.RoundToInt((float)item.percentCompleted/100*5);
						if (TameAnimals < Progress)
							TameAnimals = Progress;
						break;
					case "ACHIEVEMENT_DINOSAURS_LIKE_ME_ID":
						// Same mapping out of 15; e.g. 40% gives 6 distinct animals.
						Progress = Mathf.RoundToInt((float)item.percentCompleted/100*15);
						if (TameAnimalsId < Progress)
							TameAnimalsId = Progress;
						break;
					case "ACHIEVEMENT_VIP_PLAYER_ID":
						if (item.completed && BuyItem < 1)
							BuyItem = 1;
						break;
				}
				
			}
		});
	}



	#endregion

}//Class
