// The island's shop tab, the egg roulette (SceneRoulette) and the news (SceneNews) with their HUD buttons, as UI_Game's
// scene file holds them.
using System.Linq;
using Survival;
using Survival.Interface.Game.Roulette;
using Survival.Interface.Game.Sales;
using Survival.Interface.Game.Shop;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
	public static partial class IslandScenes
	{
		// the shop tab: the ITEM/GOLD/EGG toggles; the item page (five category toggles, one item at a time with its sale
		// plank and ribbons); the gold and egg pages (a row of store slots made from the template)
		private static PanelShop BuildShop(GameObject panelOption)
		{
			// The shop object carries both PanelShop and SalesPanelAddon, and the sale fields
			// below are set on the addon fetched from that same object. If SalesPanelAddon were
			// dropped from this list, GetComponent on the next line would return null.
			var shop = Child(panelOption, "panelShop", false, typeof(PanelShop), typeof(SalesPanelAddon)).GetComponent<PanelShop>();
			var sales = shop.GetComponent<SalesPanelAddon>();
			// The three type toggles start with TypeItem on, because Toggles turns on the first
			// name given. Each change calls the shop's SetSelectType.
			shop.toggleGroup = Toggles(shop.gameObject, "Types", shop, "SetSelectType", "TypeItem", "TypeGold", "TypeEgg");

			// The item page gets a back reference to the shop that owns it.
			var item = shop.shopItem = Child<PanelShopItem>(shop.gameObject, "shopItem", false);
			item.panelShop = shop;
			// The five category toggles start with Resources on. The sale badges below are read in
			// this same order.
			item.toggleGroup = Toggles(item.gameObject, "Categories", item, "SetSelectType", "Resources", "Instruments", "Weapons", "Clothes", "Buildings");
			// a category's sale badge sits on its toggle
			sales.GroupSaleImages = item.toggleGroup.Select(toggle => Child<Image>(toggle.gameObject, "SaleBadge", false)).ToArray();
			// There is one text per badge, in badge order, so GroupSaleText[i], GroupSaleImages[i]
			// and category toggle i all belong together.
			sales.GroupSaleText = sales.GroupSaleImages.Select(badge => Child<Text>(badge.gameObject, "SaleText")).ToArray();
			item.panelInventoryIsFull = Child(item.gameObject, "panelInventoryIsFull", false);
			// The close button of the inventory-full window calls the item page, not the window
			// itself.
			Button(item.panelInventoryIsFull, "CloseInventoryIsFull", item, "PanelInventoryIsFullHide");
			// The add-coin button calls the shop's AddGold rather than a handler on the item page.
			// Only its GameObject is kept.
			item.btnAddCoin = Button(item.gameObject, "btnAddCoin", shop, "AddGold").gameObject;
			// The item-select panel keeps a back reference to the item page. Each of its buttons
			// below is stored and wired in one step, because Wire hands back the button it was
			// given.
			var select = item.panelSelectItem = Child<PanelShopItemSelect>(item.gameObject, "panelSelectItem");
			select.panelShopItem = item;
			select.btnBuy = Wire(Child<Button>(select.gameObject, "btnBuy"), select, "Buy");
			select.btnNext = Wire(Child<Button>(select.gameObject, "btnNext"), select, "btnNextClick");
			select.btnPrev = Wire(Child<Button>(select.gameObject, "btnPrev"), select, "btnPrevClick");
			select.btnInfo = Wire(Child<Button>(select.gameObject, "btnInfo"), select, "ShowInfo");
			select.imgCount = Child<Image>(select.gameObject, "imgCount");
			// The count text is looked up under the count image, not under the select panel.
			select.textCount = Child<Text>(select.imgCount.gameObject, "textCount");
			// The price plank and both ribbons sit on the select panel but are held by the sales
			// addon. Their texts are found under each plank or ribbon.
			sales.NewPricePlank = Child(select.gameObject, "NewPricePlank", false);
			sales.NewPriceText = Child<Text>(sales.NewPricePlank, "NewPriceText");
			sales.PricePercentCoefRibbon = Child(select.gameObject, "PricePercentCoefRibbon", false);
			sales.PricePercentCoefText = Child<Text>(sales.PricePercentCoefRibbon, "PricePercentCoefText");
			sales.NewQuantityRibbon = Child(select.gameObject, "NewQuantityRibbon", false);
			sales.MainItemsCounText = Child<Text>(sales.NewQuantityRibbon, "MainItemsCounText");
			sales.AddedItemCountText = Child<Text>(sales.NewQuantityRibbon, "AddedItemCountText");
			// The ingredients list has a Content area and a row template, and each row fills in
			// its icon, name and count.
			var ingredients = select.panelShopItemIngredients = Child<PanelShopItemIngredients>(select.gameObject, "panelShopItemIngredients", false);
			ingredients.panelContentRectTransform = (RectTransform)Child(ingredients.gameObject, "Content", true).transform;
			var ingredient = Child<PanelShopItemIngredientTemplate>(ingredients.gameObject, "IngredientTemplate", false);
			ingredients.panelTemplateRectTransform = (RectTransform)ingredient.transform;
			ingredient.imgIcon = Child<Image>(ingredient.gameObject, "imgIcon");
			ingredient.textName = Child<Text>(ingredient.gameObject, "textName");
			ingredient.textCount = Child<Text>(ingredient.gameObject, "textCount");

			// The assignment runs right to left, so the one PanelShopGold is stored both as the
			// shop's gold page and as the sales addon's PanelGold.
			var gold = shop.shopGold = sales.PanelGold = Child<PanelShopGold>(shop.gameObject, "shopGold", false);
			gold.panelContentRectTransform = (RectTransform)Child(gold.gameObject, "Content", true).transform;
			// The slot template carries its own Button, whose click calls the slot's ClickItem.
			var slot = Child(gold.gameObject, "SlotTemplate", false, typeof(Button), typeof(PanelShopSlotTemplate)).GetComponent<PanelShopSlotTemplate>();
			gold.panelTemplateRectTransform = (RectTransform)slot.transform;
			Wire(slot.GetComponent<Button>(), slot, "ClickItem");
			// The slot's panelShop is the gold page, not the PanelShop built above.
			slot.panelShop = gold;
			slot.imgItem = Child<Image>(slot.gameObject, "imgItem");
			slot.textCurrencyAdd = Child<Text>(slot.gameObject, "textCurrencyAdd");
			slot.imgCurrency = Child<Image>(slot.gameObject, "imgCurrency");
			slot.textCost = Child<Text>(slot.gameObject, "textCost");
			slot.BonusRibbon = Child(slot.gameObject, "BonusRibbon", false);
			slot.BonusText = Child<Text>(slot.BonusRibbon, "BonusText");
			// The ribbons are found by the enum names' ToString, so index 0 is the BEST_PURCHASE
			// child and index 1 the POPULAR child.
			slot.bestPurchase = new[] { ShopRibbon.BEST_PURCHASE, ShopRibbon.POPULAR }.Select(ribbon => Child(slot.gameObject, ribbon.ToString(), false)).ToArray();
			sales.AddCoinsRibbon = Child(gold.gameObject, "AddCoinsRibbon", false);
			return shop;
		}

		// toggles in a group, the first one on, each calling the owner's handler as the inspector wired it
		private static Toggle[] Toggles(GameObject parent, string name, Object owner, string method, params string[] names)
		{
			// The group object gets a ToggleGroup component, and every toggle made below is joined
			// to it.
			var group = Child(parent, name, true, typeof(ToggleGroup));
			// ToArray runs the lazy Select at once, so each toggle is set up exactly once. They
			// come back in the order of names. With no names the lambda never runs, so names[0] is
			// never read and an empty array comes back.
			return names.Select(toggleName =>
			{
				var toggle = Child<Toggle>(group, toggleName);
				// The test compares strings, so if the first name were repeated, every toggle with
				// that name would start on.
				toggle.isOn = toggleName == names[0];
				toggle.group = group.GetComponent<ToggleGroup>();
				// The listener calls the owner's method by name, as an inspector-wired one would.
				// For example, with "Resources" first, only that toggle starts on, and any change
				// calls SetSelectType.
				toggle.onValueChanged.AddPersistentListener(owner, method);
				return toggle;
			}).ToArray();
		}

		// the egg roulette: a tab per egg (gold, crystal), each with its crack buttons, costs and daily milestones; the
		// windows of a milestone, of the egg's prizes and of the prizes taken; and the HUD button opening the gold egg
		private static void BuildRoulette(GameObject hud, TutorialObjectStruct shown)
		{
			// The roulette gets its own root object holding SceneRoulette, and the panel is made
			// under it.
			var scene = Root("SceneRoulette", true, typeof(SceneRoulette)).GetComponent<SceneRoulette>();
			var roulette = scene.panelRoulette = Child<PanelRoulette>(scene.gameObject, "panelRoulette", false);
			// The tabs are listed gold egg first, then crystal egg, so the gold tab starts on.
			roulette.toggleGroup = Toggles(roulette.gameObject, "Eggs", roulette, "ToogleOnValueChanged", "TabGoldEgg", "TabCrystalEgg");
			roulette.buttons = new[] { Button(roulette.gameObject, "CloseRoulette", roulette, "Hide") };
			// The lambda captures the roulette panel and opens it at index 0. That is the gold
			// egg, by the order of the tuples below.
			shown.BtnRoulette = Button(hud, "BtnRoulette", () => roulette.Show(0)).gameObject;

			var info = Child<PanelRouletteDayAwardInfo>(roulette.gameObject, "DayAwardInfo", false);
			info.panelContentRectTransform = (RectTransform)Child(info.gameObject, "Content", true).transform;
			var infoItem = Child<PanelRouletteDayAwardInfoTemplate>(info.gameObject, "AwardTemplate", false);
			info.panelTemplateRectTransform = (RectTransform)infoItem.transform;
			infoItem.imgIcon = Child<Image>(infoItem.gameObject, "imgIcon");
			infoItem.textName = Child<Text>(infoItem.gameObject, "textName");
			infoItem.textCount = Child<Text>(infoItem.gameObject, "textCount");
			// The take button is wired and stored in one step, and its label is looked up under
			// the button.
			info.btnTake = Wire(Child<Button>(info.gameObject, "btnTake"), info, "BtnTakeClick");
			info.textTake = Child<Text>(info.btnTake.gameObject, "textTake");
			Button(info.gameObject, "CloseDayAwardInfo", info, "Hide");

			var eggInfo = Child<PanelRouletteEggInfo>(roulette.gameObject, "EggInfo", false);
			eggInfo.panelContentRectTransform = (RectTransform)Child(eggInfo.gameObject, "Content", true).transform;
			var prize = Child<PanelRouletteEggInfoTemplate>(eggInfo.gameObject, "PrizeTemplate", false);
			eggInfo.panelTemplateRectTransform = (RectTransform)prize.transform;
			prize.imgIcon = Child<Image>(prize.gameObject, "imgIcon");
			prize.Special = Child(prize.gameObject, "Special", false);
			Button(eggInfo.gameObject, "CloseEggInfo", eggInfo, "Hide");

			var take = Child<PanelRouletteTake>(roulette.gameObject, "Take", false);
			take.panelContentRectTransform = (RectTransform)Child(take.gameObject, "Content", true).transform;
			// The taken-prize template carries an Animator, which is fetched into anim.
			var taken = Child(take.gameObject, "TakeTemplate", false, typeof(Animator), typeof(PanelRouletteTakeTemplate)).GetComponent<PanelRouletteTakeTemplate>();
			take.panelTemplateRectTransform = (RectTransform)taken.transform;
			taken.anim = taken.GetComponent<Animator>();
			taken.imgIcon = Child<Image>(taken.gameObject, "imgIcon");
			taken.textCount = Child<Text>(taken.gameObject, "textCount");
			Button(take.gameObject, "TakeAwards", take, "Hide");

			// The tuples run in the same order as the tabs, so panelGroup[0] is GoldEgg with
			// TabGoldEgg and panelGroup[1] is CrystalEgg with TabCrystalEgg. Each egg is then
			// given the currency from its tuple.
			roulette.panelGroup = new[] { (currency: Currency.GOLD, name: "GoldEgg"), (currency: Currency.CRYSTAL_EGG, name: "CrystalEgg") }.Select(kind =>
			{
				var egg = Child(roulette.gameObject, kind.name, false, typeof(Animator), typeof(PanelRouletteEgg)).GetComponent<PanelRouletteEgg>();
				egg.currency = kind.currency;
				egg.panelRoulette = roulette;
				// Both eggs share the one take window and the one egg-info window made above.
				egg.panelTake = take;
				egg.eggInfo = eggInfo;
				// Each cost text is a child of its crack button, so Crack1 holds textCost1 and
				// Crack10 holds textCost10.
				egg.textGoldCost1 = Child<Text>(Button(egg.gameObject, "Crack1", egg, "BtnCrash1Egg").gameObject, "textCost1");
				egg.textGoldCost10 = Child<Text>(Button(egg.gameObject, "Crack10", egg, "BtnCrash10Egg").gameObject, "textCost10");
				Button(egg.gameObject, "BtnEggInfo", egg, "ShowEggInfo");
				var day = egg.dayAward = Child<PanelRouletteDay>(egg.gameObject, "DayAward");
				// Both eggs' milestone bars open the same day-award window.
				day.awardInfo = info;
				day.sliderCount = Child<Slider>(day.gameObject, "sliderCount");
				day.textCount = Child<Text>(day.gameObject, "textCount");
				day.panelContentRectTransform = (RectTransform)Child(day.gameObject, "Content", true).transform;
				// Each egg has its own milestone template, whose Button calls the milestone's
				// Click.
				var milestone = Child(day.gameObject, "MilestoneTemplate", false, typeof(Button), typeof(PanelRouletteDayAward)).GetComponent<PanelRouletteDayAward>();
				day.panelTemplateRectTransform = (RectTransform)milestone.transform;
				Wire(milestone.GetComponent<Button>(), milestone, "Click");
				milestone.imgState = Child<Image>(milestone.gameObject, "imgState");
				milestone.textCount = Child<Text>(milestone.gameObject, "textCount");
				// Only the egg's GameObject goes into panelGroup, not the PanelRouletteEgg.
				return egg.gameObject;
			}).ToArray();
		}

		// the news: a row per news item made from the template, two detail panels that slide in turn, the links; and the HUD
		// button with its "new" dot
		private static void BuildNews(GameObject hud, SceneController controller)
		{
			var scene = Root("SceneNews", true, typeof(SceneNews)).GetComponent<SceneNews>();
			// The news panel carries an Image and PanelNews, and its own RectTransform is the one
			// it scales.
			var news = scene.NewsPanel = Child(scene.gameObject, "NewsPanel", false, typeof(Image), typeof(PanelNews)).GetComponent<PanelNews>();
			news.TransformToScale = (RectTransform)news.transform;
			news.PanelContentRectTransform = (RectTransform)Child(news.gameObject, "Content", true).transform;
			var row = Child(news.gameObject, "NewsTemplate", false, typeof(Button), typeof(PanelNewsTemplate)).GetComponent<PanelNewsTemplate>();
			news.PanelTemplateRectTransform = (RectTransform)row.transform;
			((RectTransform)row.transform).sizeDelta = new Vector2(300f, 80f);
			Wire(row.GetComponent<Button>(), row, "Select");
			// Each row keeps a back reference to the news panel, and its click calls the row's
			// Select.
			row.PanelNews = news;
			row.ImgIcon = Child<Image>(row.gameObject, "ImgIcon");
			row.NewsName = Child<Text>(row.gameObject, "NewsName");
			row.Indicator = Label(row.gameObject, "Indicator", "New").transform;
			row.BackTransform = Child<Image>(row.gameObject, "Back").transform;
			// The two detail panels come from the same helper under different names, so they have
			// the same parts.
			news.NewsInfo = NewsInfo(news.gameObject, "NewsInfo");
			news.NewsInfoSecond = NewsInfo(news.gameObject, "NewsInfoSecond");
			Button(news.gameObject, "CloseNews", news, "Hide");
			// Each pair names a button and the news panel's method it calls, so the button named
			// VK calls OnVKBtnClick.
			foreach (var (name, link) in new[] { ("VK", "OnVKBtnClick"), ("Facebook", "OnFBBtnClick"), ("YouTube", "OnYouTubeBtnClick"), ("Link", "OnButtonClick") })
			{
				Button(news.gameObject, name, news, link);
			}
			// The HUD button opens the news panel. The "!" label under it goes to the controller
			// as a GameObject.
			var button = Button(hud, "BtnNews", news, "Show");
			controller.NewsButtonIndicator = Label(button.gameObject, "NewsIndicator", "!").gameObject;
		}

		private static PanelNewsInfo NewsInfo(GameObject news, string name)
		{
			// A detail panel holds its icon, a scroll area, and an action button that calls its
			// own OnButtonClick.
			var info = Child<PanelNewsInfo>(news, name, true);
			info.ImgIcon = Child<Image>(info.gameObject, "ImgIcon");
			info.ScrollRect = Child<ScrollRect>(info.gameObject, "ScrollRect");
			// The title and description are looked up under the scroll view's Content, while the
			// action button sits directly on the panel, outside the scroll view.
			info.RectContent = (RectTransform)Child(info.ScrollRect.gameObject, "Content", true).transform;
			info.Title = Child<Text>(info.RectContent.gameObject, "Title");
			info.Description = Child<Text>(info.RectContent.gameObject, "Description");
			info.ActionButton = Wire(Child<Button>(info.gameObject, "ActionButton"), info, "OnButtonClick");
			return info;
		}
	}
}
