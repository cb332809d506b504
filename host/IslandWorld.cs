// World play on the island, as the scenes' files hold it: the action and swim buttons, the bars' "+" buttons, the windows of
// death, revive, building, bed and diving, the hit target's HP, and the map tab (UI_Game); the player's arrows in hand, the
// sky, the flyer's path (Island); the bed and the torch (prefabs).
using Survival.Building;
using Survival.Interface.Game;
using Survival.Interface.Game.AfterResurrect;
using Survival.Interface.Game.Building;
using Survival.Interface.Game.Die;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
	public static partial class IslandScenes
	{
		// the HUD's action button (a click acts, a held press repeats it) and the swim buttons shown in water instead of the jump
		private static void BuildActions(PanelInteraction interaction, GameObject hud, GameObject jump)
		{
			interaction.btnAction = Wire(Child(interaction.gameObject, "btnAction", true, typeof(Image), typeof(Button), typeof(EventTrigger))
				.GetComponent<Button>(), interaction, "BtnActionClick");
			Press(interaction.btnAction.gameObject, interaction, "BtnActionDown", "BtnActionUp");
			// the first one, up, goes blank while the player floats on the surface
			var up = Child(hud, "BtnMoveUp", false, typeof(Image), typeof(EventTrigger));
			var down = Child(hud, "BtnMoveDown", false, typeof(Image), typeof(EventTrigger));
			interaction.SwimmingActive = new[] { Press(up, interaction, "BtnMoveUpPointerDown", "BtnMovePointerUp"),
				Press(down, interaction, "BtnMoveDownPointerDown", "BtnMovePointerUp") };
			interaction.GroundAvtive = new[] { jump };
		}

		// the bars' "+" buttons (shown below half) and the question whether to watch a video for a full bar
		private static void BuildAddStat(SlidersController sliders)
		{
			sliders.HPAddButton = Button(sliders.gameObject, "HPAddButton", sliders, "AddHPButton").gameObject;
			sliders.FoodAddButton = Button(sliders.gameObject, "FoodAddButton", sliders, "AddFoodButton").gameObject;
			sliders.petHPAddButton = Button(sliders.petHPPad, "petHPAddButton", sliders, "AddPetHPButton").gameObject;
			sliders.panelAddStat = Child(sliders.gameObject, "panelAddStat", false);
			Button(sliders.panelAddStat, "BtnYes", sliders, "BtnAddStatYes");
			Button(sliders.panelAddStat, "BtnNo", sliders, "BtnAddStatNo");
		}

		// the windows of death and revive, build mode, the bed and diving, and the hit target's HP
		private static void BuildWorldPanels(SceneController controller, GameObject scene, JoystickController joystick)
		{
			// the death window's buttons call the island's SaveManager
			var die = Child<PanelDie>(scene, "PanelDie", false);
			var save = Object.FindObjectOfType<SaveManager>();
			Button(die.gameObject, "BtnResurrect", save, "BtnResurrectClick");
			Button(die.gameObject, "BtnMoveToBed", save, "BtnMoveToBedClick");
			var after = Child<PanelAfterResurrect>(scene, "PanelAfterResurrect", false);
			after.toggleNotShow = Child<Toggle>(after.gameObject, "toggleNotShow");
			Button(after.gameObject, "BtnOk", after, "Hide");

			var building = Child<PanelBuilding>(scene, "PanelBuilding", false);
			controller.buildScript = building.buildScript = joystick.buildScript = Child<BuildScript>(scene, "BuildScript");
			building.joystick = joystick;
			building.txtName = Child<Text>(building.gameObject, "txtName");
			building.txtCount = Child<Text>(building.gameObject, "txtCount");
			building.imgIcon = Child<Image>(building.gameObject, "imgIcon");
			// the tutorials shake the button that puts the building
			controller.tutorialObject.BuildButton = Button(building.gameObject, "BtnBuild", building, "BtnBuildClick").gameObject;
			Button(building.gameObject, "BtnRotate", building, "BtnRotateClick");
			Button(building.gameObject, "BtnRemove", building, "BtnRemoveClick");
			Button(building.gameObject, "BtnClose", building, "Hide");
			Button(building.gameObject, "BtnChoose", building, "BtnChooseClick");
			// the HUD's build button goes into build mode before a building is chosen
			controller.tutorialObject.bntbuild = Button(joystick.gameObject, "BtnBuildMode", building, "Show").gameObject;

			// the HUD's name and HP of what the player hits, shown for a while after each hit
			var target = Child<TargetHP>(joystick.gameObject, "TargetHP");
			target.sliderHP = Child<Slider>(target.gameObject, "sliderHP");
			target.textName = Child<Text>(target.gameObject, "textName");

			var bed = Child<PanelSavePosition>(scene, "PanelSavePosition", false);
			Button(bed.gameObject, "BtnSave", bed, "SaveClick");
			Button(bed.gameObject, "BtnClose", bed, "CloseClick");

			var underwater = Child<PanelUnderwater>(scene, "PanelUnderwater", false);
			underwater.sliderOxygen = Child<Slider>(underwater.gameObject, "sliderOxygen");
			underwater.imgUnderwaterEffect = Child<Image>(underwater.gameObject, "imgUnderwaterEffect", false);
			underwater.imgPulseBack = Child<Image>(underwater.gameObject, "imgPulseBack");
		}

		// the map tab: the island's map with the player's arrow, the bed and the grave on it, and its zoom
		private static PanelMap BuildMap(GameObject panelOption)
		{
			var map = Child<PanelMap>(panelOption, "panelMap", false);
			map.Content = (RectTransform)Child(map.gameObject, "Content", true, typeof(Image)).transform;
			map.MapPlayer = (RectTransform)Child(map.Content.gameObject, "MapPlayer", true, typeof(Image)).transform;
			map.Bed = (RectTransform)Child(map.Content.gameObject, "Bed", false, typeof(Image)).transform;
			map.Grave = (RectTransform)Child(map.Content.gameObject, "Grave", false, typeof(Image)).transform;
			map.Zoom = Child<Slider>(map.gameObject, "Zoom");
			// the whole map at its least, three times nearer at its most
			map.Zoom.minValue = 1f;
			map.Zoom.maxValue = 3f;
			map.Zoom.value = 1f;
			map.Zoom.onValueChanged.AddPersistentListener(map, "ZoomValueChange");
			return map;
		}

		// Island: the arrow in each of the player's models' hands (named after the quiver's item) and where shots leave the bow,
		// the sky's skybox, and the flyer's path: waypoints high above the island
		private static void BuildWorldPlay(ThirdPersonCharacter character, TOD_Weather sky)
		{
			var shoot = character.GetComponent<ShootController>();
			shoot.arrowsT = new[] { Child(character.modelThird, "Arrow", false).transform };
			shoot.arrowsF = new[] { Child(character.modelFirst, "Arrow", false).transform };
			shoot.arrowPointT = Child(character.modelThird, "arrowPointT", true).transform;
			shoot.arrowPointF = Child(character.modelFirst, "arrowPointF", true).transform;
			shoot.arrowPointT.localPosition = shoot.arrowPointF.localPosition = new Vector3(0f, 1.4f, 0.5f);
			var skybox = sky.gameObject.AddComponent<SkyboxSwap>();
			skybox.SkyboxMaterial = new Material { name = "Skybox" };
			foreach (var textures in new[] { skybox.DayTextures, skybox.NightTextures, skybox.EveningTextures })
			{
				foreach (var side in new[] { "Front", "Back", "Left", "Right", "Up", "Down" })
				{
					textures.Add(new Texture2D(1, 1) { name = side });
				}
			}
			var path = Root("FlyPath", false);
			path.tag = "Path";
			path.transform.position = GetSpawnPoint.GetPoint() + Vector3.up * 40f;
			for (var i = 0; i < 4; i++)
			{
				Child(path, "Point" + i, true).transform.localPosition = Quaternion.Euler(0f, 90f * i, 0f) * new Vector3(0f, 0f, 60f);
			}
		}

		// the bed: a building that is a save point (tag "SavePoint", as the player's auto target takes it); the torch in hand:
		// its model, its flickering light and its fire
		private static void RegisterWorldPrefabs()
		{
			var bed = Prefab("Bed", typeof(BoxCollider), typeof(BuildBlock), typeof(SavePoint));
			bed.tag = "SavePoint";
			bed.layer = LayerMask.NameToLayer("Buildings");
			Resources.Register("prefab/Buildings/Bed", Filled(bed));
			var torch = Prefab("Torch");
			Part(torch, "Model");
			var light = Part(torch, "Light", typeof(Light), typeof(Torch));
			light.GetComponent<Torch>().ac = new AnimationCurve { keys = new[] { new Keyframe { time = 0f, value = 1f },
				new Keyframe { time = 1.5f, value = 0.6f }, new Keyframe { time = 3f, value = 1f } } };
			Part(torch, "Fire", typeof(ParticleSystem)).SetActive(false);
			Resources.Register("prefab/Weapon/Torch", torch);
		}
	}
}
