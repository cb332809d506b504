// The island's pets, as UI_Game's scene file holds them: the Dino tab (a row per tameable dino, the selected one's taming, colours,
// call and dismiss, its resurrection timer and its story) and the ride panel's buttons.
using Survival.Interface.Game.Pet;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
	public static partial class IslandScenes
	{
		// the Dino tab: the rows made from the row template, and the selected dino's panel
		private static PanelPet BuildPet(GameObject panelOption)
		{
			var pet = Child<PanelPet>(panelOption, "panelPet", false);
			pet.panelContentRectTransform = (RectTransform)Child(pet.gameObject, "Dinos", true).transform;
			var row = Child(pet.gameObject, "DinoTemplate", false, typeof(Button), typeof(PanelPetTemplate)).GetComponent<PanelPetTemplate>();
			pet.panelTemplateRectTransform = (RectTransform)row.transform;
			Wire(row.GetComponent<Button>(), row, "Click");
			row.imgIcon = Child<Image>(row.gameObject, "imgIcon");
			row.imgStatus = Child<Image>(row.gameObject, "imgStatus");
			row.txtName = Child<Text>(row.gameObject, "txtName");
			row.objSelect = Child(row.gameObject, "objSelect", false, typeof(Image));

			var tame = pet.panelPetTame = Child<PanelPetTame>(pet.gameObject, "panelPetTame");
			tame.panelPet = pet;
			tame.txtName = Child<Text>(tame.gameObject, "txtName");
			tame.imgIcon = Child<Image>(tame.gameObject, "imgIcon");
			tame.txtHP = Child<Text>(tame.gameObject, "txtHP");
			tame.txtDamage = Child<Text>(tame.gameObject, "txtDamage");
			tame.InfoButton = Button(tame.gameObject, "InfoButton", tame, "ShowInfo");
			// not tamed yet, or dead: the egg button (tame, resurrect, or get eggs) and the time left until it comes back by itself
			tame.panelBuy = Child(tame.gameObject, "panelBuy", false);
			tame.TameButton = Button(tame.panelBuy, "TameButton", tame, "BtnBuyClick");
			var buy = tame.panelPetTameBuy = tame.TameButton.gameObject.AddComponent<PanelPetTameBuy>();
			buy.textStatus = Child<Text>(buy.gameObject, "textStatus");
			buy.textCount = Child<Text>(buy.gameObject, "textCount");
			buy.iconItem = Child<Image>(buy.gameObject, "iconItem");
			tame.ResPanel = Child<PanelPetResTimerPanel>(tame.panelBuy, "ResPanel", false);
			tame.ResPanel.txtTimer = Child<Text>(tame.ResPanel.gameObject, "txtTimer");
			// tamed and alive: its colours made from the colour template, buy the selected one, call or dismiss the pet
			tame.panelColor = Child(tame.gameObject, "panelColor", false);
			tame.panelContentRectTransform = (RectTransform)Child(tame.panelColor, "Colors", true).transform;
			var color = Child(tame.panelColor, "ColorTemplate", false, typeof(Button), typeof(PanelPetTameColor)).GetComponent<PanelPetTameColor>();
			tame.panelTemplateRectTransform = (RectTransform)color.transform;
			Wire(color.GetComponent<Button>(), color, "Click");
			color.panelPetTame = tame;
			color.imgIcon = Child<Image>(color.gameObject, "imgIcon");
			color.imgIconCurrency = Child<Image>(color.gameObject, "imgIconCurrency");
			color.textCost = Child<Text>(color.gameObject, "textCost");
			color.selectIcon = Child(color.gameObject, "selectIcon", false, typeof(Image));
			tame.btnBuyColor = Button(tame.panelColor, "btnBuyColor", tame, "BtnBuyColor").gameObject;
			tame.CallButton = Button(tame.panelColor, "btnSelectPet", tame, "BtnSelectPet");
			tame.btnSelectPet = tame.CallButton.gameObject;
			tame.btnUnSelectPet = Button(tame.panelColor, "btnUnSelectPet", tame, "BtnDeselectPet").gameObject;
			// the dino's story
			var info = tame.panelPetInfo = Child<PanelPetInfo>(tame.gameObject, "panelPetInfo", false);
			info.txtName = Child<Text>(info.gameObject, "txtName");
			info.imgIcon = Child<Image>(info.gameObject, "imgIcon");
			info.txtInfo = Child<Text>(info.gameObject, "txtInfo");
			Button(info.gameObject, "BtnClose", info, "Hide");
			return pet;
		}

		// riding: get off, the pet's attack (held down it repeats), up and down for flyers and swimmers, and the run sign
		private static void BuildRide(PanelInteractionRide ride, PanelInteractionTame tame)
		{
			ride.btnUnSaddle = Button(ride.gameObject, "btnUnSaddle", tame, "BtnUnSaddleClick");
			ride.btnAction = Button(ride.gameObject, "btnAction", ride, "BtnActionClick");
			ride.btnAction.gameObject.AddComponent<Image>();
			Press(ride.btnAction.gameObject, ride, "BtnActionDown", "BtnActionUp");
			ride.btnMoveUp = Press(Child(ride.gameObject, "btnMoveUp", true, typeof(Image)), ride, "BtnMoveUpPointerDown", "BtnMovePointerUp");
			ride.btnMoveDown = Press(Child(ride.gameObject, "btnMoveDown", true, typeof(Image)), ride, "BtnMoveDownPointerDown", "BtnMovePointerUp");
			ride.btnRun = Child(ride.gameObject, "btnRun", true, typeof(Image));
		}
	}
}
