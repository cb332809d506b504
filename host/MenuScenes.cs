// The scenes from the logo to the menu: "Logo", "SceneLoader", "Menu" and the additive UI scenes that MenuController
// loads ("UI_Menu", "UI_Other", "UI_Offer"; the island's scene list loads UI_Other and UI_Offer too, "_low" in pixel mode).
using System;
using Survival.Interface.Game.Offer;
using Survival.Interface.Menu;
using Survival.Menu;
using Survival.Obritra;
using Survival.Timer;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;
using static Host.SceneKit;

namespace Host
{
	public static class MenuScenes
	{
		public static void Register()
		{
			SceneManager.Register("Logo", BuildLogo);
			SceneManager.Register("SceneLoader", BuildLoader);
			SceneManager.Register("Menu", () => Root("MenuController", false, typeof(MenuController)));
			foreach (var low in new[] { "", "_low" })
			{
				SceneManager.Register("UI_Menu" + low, BuildMenuUI);
				SceneManager.Register("UI_Other" + low, BuildOtherUI);
				SceneManager.Register("UI_Offer" + low, BuildOfferUI);
			}
		}

		// The first scene of the build: the logo, the app's other-apps list that lives on (DontDestroyOnLoad), and the
		// notifications' scheduler (it switches itself off once they are scheduled).
		private static void BuildLogo()
		{
			Label(Root("Logo", true, typeof(Logo)), "Title", "Survival Island");
			Root("PushController", false, typeof(PushController));
			Root("OtherAppManager", false, typeof(OtherAppManager)).GetComponent<OtherAppManager>().BundleID = "survival.island";
		}

		// The spinner scene between the logo, the menu and the island: SceneLoader.NextScene says where it goes.
		private static void BuildLoader()
		{
			var root = Root("SceneLoader", true, typeof(SceneLoader));
			root.GetComponent<SceneLoader>().loader = Child<Image>(root, "Spinner").transform;
			Label(root, "Loading", "Loading...");
		}

		// SceneMenu (its SceneContext runs on EventUILoaded with the installers here and in UI_Offer), the main menu's panels,
		// and the quest parts that ObritraInstaller binds (PanelMenu.InitTimer takes TimerChecker and hides MenuQuestContainer).
		private static void BuildMenuUI()
		{
			var root = Root("SceneMenu", true, typeof(SceneMenu), typeof(SceneContext), typeof(MenuInstaller), typeof(ObritraInstaller));
			var scene = root.GetComponent<SceneMenu>();
			scene.Context = root.GetComponent<SceneContext>();
			Child<ObritraChecker>(root, "ObritraChecker");
			Child<AtomicActionChecker>(root, "AtomicActionChecker");
			Child<TimerChecker>(root, "TimerChecker");
			Child<MenuQuestContainer>(root, "MenuQuestContainer");
			Child<PanelQuest>(root, "PanelQuest", false);
			Child<QuestInfoPanel>(root, "QuestInfoPanel", false);

			var menu = scene.panelMenu = Child<PanelMenu>(root, "PanelMenu");
			var newGame = menu.panelNewGame = Child<PanelNewGame>(menu.gameObject, "PanelNewGame", false);
			var load = menu.panelLoad = Child<PanelLoad>(menu.gameObject, "PanelLoad", false);
			var otherApps = Child<PanelOtherApps>(menu.gameObject, "PanelOtherApps", false);
			Button(otherApps.gameObject, "CloseOtherApps", otherApps, "Hide");
			BuildOtherApps(otherApps);

			// Google Play Games signs in as the menu starts; its buttons (GPGSBtn hides them on Amazon) open its screens
			var gpgs = Child<GPGSLogin>(root, "GPGSLogin");
			Button(menu.gameObject, "Leaderboard", gpgs, "BtnShowLeaderboardUI").gameObject.AddComponent<GPGSBtn>();
			Button(menu.gameObject, "Achievements", gpgs, "BtnShowAchivmentUI").gameObject.AddComponent<GPGSBtn>();

			var select = Child(menu.gameObject, "SelectType", true);
			Set(menu, "SelectType", select);
			Button(select, "Normal", menu, "ChooseNormalType");
			Button(select, "Pixel", menu, "ChoosePixelType");
			foreach (var type in new[] { "Normal", "Pixel" })
			{
				var panel = Child(menu.gameObject, type + "Type", false);
				Set(menu, type + "Type", panel);
				Button(panel, "NewGame", newGame, "Show");
				var resume = Button(panel, "Continue", menu, "StartGame");
				Set(menu, "btn" + type + "Continue", resume);
				Set(menu, "text" + type + "Continue", Label(resume.gameObject, "Label", "Continue"));
				Set(menu, "btn" + type + "Load", Button(panel, "Load", load, "Show"));
				Set(menu, "btn" + type + "OtherApp", Button(panel, "OtherApps", otherApps, "Show"));
				Button(panel, "RateUs", menu, "BthRateAppClick");
				Button(panel, "Back", menu, "ResetType");
			}
			Set(menu, "PRIVACY_POLICY", Button(menu.gameObject, "PrivacyPolicy", menu, "PRIVACYPOLICYOpen").gameObject);

			var offer = Child<MenuOffer>(menu.gameObject, "PixelOffer", false);
			Set(menu, "PixelOffer", offer.gameObject);
			Set(offer, "OfferCost", Child<Text>(offer.gameObject, "Price"));
			Button(offer.gameObject, "Buy", offer, "BuyOffer");
			Button(offer.gameObject, "CloseOffer", offer, "CloseOffer");

			BuildNewGame(newGame, menu);
			load.slots = new PanelMenuSlot[3];
			for (var i = 0; i < 3; i++)
			{
				var slot = load.slots[i] = Slot<PanelLoadSlot>(load.gameObject, i);
				((PanelLoadSlot)slot).panelMenu = menu;
				((PanelLoadSlot)slot).btnCloudLoad = Button(slot.gameObject, "CloudLoad", slot, "LoadFromCloud").gameObject;
			}
			Button(load.gameObject, "CloseLoad", load, "Hide");
		}

		// Other apps: a row per app of the config (its template, switched off, sits in the list), or "not working" without it
		private static void BuildOtherApps(PanelOtherApps otherApps)
		{
			otherApps.txtNotWork = Label(otherApps.gameObject, "NotWorking", "Not working. Check your connection.").gameObject;
			otherApps.content = (RectTransform)Child(otherApps.gameObject, "Content", true).transform;
			var slot = Child<PanelOtherAppsSlotTemplate>(otherApps.content.gameObject, "App", false);
			otherApps.template = slot.gameObject;
			Wire(slot.gameObject.AddComponent<Button>(), slot, "BtnClick");
			slot.ImageIcon = Child<Image>(slot.gameObject, "Icon");
			slot.ImageIconLoad = Child(slot.gameObject, "IconLoading", false);
			slot.TextName = Child<Text>(slot.gameObject, "Name");
			slot.TextDescription = Child<Text>(slot.gameObject, "Description");
			slot.TextCost = Child<Text>(slot.gameObject, "Cost");
		}

		// New game: a slot (an overwrite asks first; a cloud file when signed in), a difficulty, tutorial or not.
		private static void BuildNewGame(PanelNewGame newGame, PanelMenu menu)
		{
			newGame.panelMenu = menu;
			newGame.slots = new PanelMenuSlot[3];
			for (var i = 0; i < 3; i++)
			{
				var slot = Slot<PanelNewGameSlot>(newGame.gameObject, i);
				slot.panelNewGame = newGame;
				newGame.slots[i] = slot;
			}
			Button(newGame.gameObject, "CloseNewGame", newGame, "Hide");

			newGame.panelAccept = Child(newGame.gameObject, "Overwrite", false);
			Button(newGame.panelAccept, "OverwriteYes", newGame, "CreateNewGame");
			Button(newGame.panelAccept, "OverwriteNo", newGame, "PanelAcceptHide");

			newGame.panelCloudSave = Child(newGame.gameObject, "CloudSave", false);
			Button(newGame.panelCloudSave, "UseCloud", () => newGame.UseCloud(true));
			Button(newGame.panelCloudSave, "NoCloud", () => newGame.UseCloud(false));

			newGame.DiffWindow = Child(newGame.gameObject, "Difficulty", false);
			foreach (Difficult difficult in Enum.GetValues(typeof(Difficult)))
			{
				Button(newGame.DiffWindow, difficult == Difficult.EASY ? "Easy" : "Hard", () => newGame.SetDifficult((int)difficult));
			}
			Button(newGame.DiffWindow, "CloseDifficulty", newGame, "SetDifficultClose");

			newGame.TutorialWindow = Child(newGame.gameObject, "Tutorial", false);
			Button(newGame.TutorialWindow, "YesTutorial", newGame, "YesTutorial");
			Button(newGame.TutorialWindow, "NoTutorial", newGame, "NoTutorial");
		}

		// A save slot: its own Button (PanelMenuSlot.SetBtn gates it) clicks ClickSlot.
		private static T Slot<T>(GameObject panel, int id) where T : PanelMenuSlot
		{
			var slot = Child(panel, "Slot" + (id + 1), true, typeof(Button), typeof(T)).GetComponent<T>();
			Wire(slot.GetComponent<Button>(), slot, "ClickSlot");
			slot.id = id;
			return slot;
		}

		// The popups shared by the menu and the island: rate us, share, daily reward, waiting, big messages.
		private static void BuildOtherUI()
		{
			var root = Root("SceneOther", true, typeof(SceneOther));
			var other = root.GetComponent<SceneOther>();
			var rate = other.panelRateUs = Child<PanelRateUs>(root, "PanelRateUs", false);
			rate.starsDescription = new[] { "Terrible", "Bad", "So-so", "Good", "Excellent" };
			rate.stars = new GameObject[5];
			for (var i = 0; i < 5; i++)
			{
				var star = i;
				rate.stars[i] = Child(Button(rate.gameObject, "Star" + (i + 1), () => rate.StarButtonClick(star)).gameObject, "Lit", false);
			}
			rate.StarsDescription = Child<Text>(rate.gameObject, "StarsDescription");
			rate.RateButton = Button(rate.gameObject, "Rate", rate, "RateButtonClick");
			Button(rate.gameObject, "Later", rate, "HidePanel");
			rate.ThanksPanel = Child(rate.gameObject, "Thanks", false);
			Button(rate.ThanksPanel, "ThanksOk", rate, "ThanksButtonClick");

			var share = other.panelShare = Child<PanelShare>(root, "PanelShare", false);
			share.GameName = "Survival Island";
			share.GameUrl = "https://play.google.com/store/apps/details?id=com.example.survivalisland";
			Button(share.gameObject, "Share", share, "Buttonshare");
			Button(share.gameObject, "ShareScreenShot", share, "StartShareScreenShot");
			Button(share.gameObject, "CloseShare", share, "CloseWindow");
			other.dailyRewardManager = Child<DailyRewardManager>(root, "DailyReward");
			Button(other.dailyRewardManager.gameObject, "TakeReward", other.dailyRewardManager, "BtnTakeClick");
			other.panelWaitLoading = Child<PanelWaitLoading>(root, "PanelWaitLoading", false);
			var message = other.panelBigSystemMsg = Child<PanelBigSystemMsg>(root, "PanelBigSystemMsg", false);
			message.textMsg = Child<Text>(message.gameObject, "Message");
			Button(message.gameObject, "CloseMessage", message, "Hide");
			other.panelAdmin = IslandScenes.BuildAdmin(root);
		}

		// The offers: the offer window, the reward panel (MenuOffer's purchase shows it), the offer checker, and the installer
		// binding RewardPanel and GoToShop for ObritraChecker.
		private static void BuildOfferUI()
		{
			var root = Root("SceneOffer", true, typeof(SceneOffer), typeof(OfferInstaller));
			var scene = root.GetComponent<SceneOffer>();
			var offers = scene.PanelOffer = Child<PanelOfferBuy>(root, "PanelOffer");
			var scroll = offers.Scroll = Child<OfferScroll>(offers.gameObject, "Scroll");
			scroll.Content = (RectTransform)Child(scroll.gameObject, "Content", true).transform;
			scroll.BoxTemplate = Child(scroll.Content.gameObject, "OfferBox", true, typeof(OfferBox), typeof(ObservablePointerClickTrigger)).GetComponent<OfferBox>();
			Button(offers.gameObject, "BuyOffer", offers, "BtnBuyClick");
			Button(offers.gameObject, "CloseOffers", offers, "Hide");
			var goToShop = offers.GoToShop = Child<GoToShop>(root, "GoToShop", false);
			goToShop.PanelOffer = offers.gameObject;
			Button(goToShop.gameObject, "ToShop", goToShop, "SwitchToShop");
			Button(goToShop.gameObject, "CloseGoToShop", goToShop, "PanelHide");

			var reward = scene.RewardPanel = Child<RewardPanel>(root, "RewardPanel");
			reward.panelContentRectTransform = (RectTransform)Child(reward.gameObject, "Content", true).transform;
			var template = Child(reward.gameObject, "RewardTemplate", false, typeof(Image));
			reward.panelTemplateRectTransform = (RectTransform)template.transform;
			Child<Text>(template, "Amount");
			Button(reward.gameObject, "CloseReward", reward, "Hide");
			scene.Checker = Child<OfferChecker>(root, "OfferChecker", false);
			scene.RewardItemInfo = Child<RewardItemInfo>(root, "RewardItemInfo", false);
		}
	}
}
