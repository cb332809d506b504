// The island: "Island" (the world, the player and the island's controllers) and the scenes of its SceneLoadManager.scenelist
// ("UI_Game", the HUD and the game's panels; "UI_Other" and "UI_Offer", the menu's), each with its pixel-mode "_low" twin.
using System;
using System.Collections.Generic;
using System.Linq;
using BelnoFen.Game.Utility.WorldCell;
using Survival.Interface.Game;
using Survival.Interface.Game.AfterResurrect;
using Survival.Building;
using Survival.Interface.Game.Building;
using Survival.Interface.Game.Craft;
using Survival.Interface.Game.Die;
using Survival.Interface.Game.PlayerChest;
using Survival.Interface.Game.Inventory;
using Survival.Interface.Game.Settings;
using Survival.Interface.Game.Tutorial;
using Survival.Interface.Game.Pet;
using Survival.Interface.Game.Sales;
using Survival.Interface.Game.Player;
using Survival.Interface.Game.Shop;
using Survival.Obritra;
using Survival.Timer;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Survival.Interface.RewardedChest;
using Zenject;
using static Host.SceneKit;

namespace Host
{
	public static partial class IslandScenes
	{
		// the additive scenes the island's SceneLoadManager loads, in order (it appends QualityManager.prefixScene); UI_Game comes
		// last: its SceneContext runs as it wakes, with OfferInstaller's scene loaded
		public static readonly string[] SceneList = { "UI_Other", "UI_Offer", "UI_Game" };

		// the HUD slots of MyPlayer.fastItems
		private const int FastSlots = 6;

		// the world's resources (resource_id of data/resources) and animals (npc_id of data/npcs), by prefab name
		private static readonly (string name, int id)[] ResourceKinds = { ("Bush", 2), ("Stone", 3), ("Tree", 7) };
		/// <summary>
		/// the ids go into typeId and must match the data tables' ids; the names are the prefab
		/// names, the last part of each prefab/ path, and the names BuildWorld gives its world
		/// objects
		/// </summary>
		private static readonly (string name, int id)[] AnimalKinds = { ("Galimim", 1001), ("Lion", 1002), ("Litopterna", 1017), ("Pteranodon", 1020) };
		// the one that flies (NPCFlyAnimalController, with its AnimalFlying off until it takes off)
		private const string Flyer = "Pteranodon";

		/// <summary>
		/// the normal and the "_low" name of each scene run the same builder, so pixel mode gets
		/// the same objects; the prefabs are registered once, not once per scene
		/// </summary>
		public static void Register()
		{
			foreach (var low in new[] { "", "_low" })
			{
				SceneManager.Register("Island" + low, BuildIsland);
				SceneManager.Register("UI_Game" + low, BuildGameUI);
			}
			RegisterPrefabs();
		}

		// what PullObjects finds under its prefab/ paths: resources, animals (and pets), hand-held models, arrows, buildings
		private static void RegisterPrefabs()
		{
			foreach (var (name, id) in ResourceKinds)
			{
				var resource = Prefab(name, typeof(BoxCollider), typeof(ResourceObject));
				resource.tag = "Resources";
				resource.layer = LayerMask.NameToLayer("Resources");
				resource.GetComponent<ResourceObject>().typeId = id;
				Part(resource, "TargetObject");
				Resources.Register("prefab/Resources/" + name, Filled(resource));
			}
			foreach (var (name, id) in AnimalKinds)
			{
				// only the flyer gets NPCFlyAnimalController in place of NPCAnimalController;
				// every other part is the same for every animal
				var animal = Prefab(name, typeof(CharacterController), typeof(Rigidbody), typeof(NavMeshAgent), typeof(Animator),
					typeof(AnimalAnimator), typeof(AnimalObject), name == Flyer ? typeof(NPCFlyAnimalController) : typeof(NPCAnimalController), typeof(AnimalComponentManager));
				if (name == Flyer)
				{
					animal.AddComponent<AnimalFlying>().enabled = false;
				}
				animal.tag = "Animals";
				animal.layer = LayerMask.NameToLayer("NPC");
				animal.GetComponent<AnimalObject>().typeId = id;
				// kinematic, so physics never moves the body; it moves only through the
				// CharacterController
				animal.GetComponent<Rigidbody>().isKinematic = true;
				// the capsule is centred 1 m above the pivot; with the default height of 2 m its
				// bottom rests on the pivot
				animal.GetComponent<CharacterController>().center = Vector3.up;
				// the clips: walking starts once the fade into the walk ends; an attack starts, then hits
				var clips = animal.GetComponent<Animator>();
				clips.AddEvent("Walk", 0.2f, "FadeEnd");
				clips.AddEvent("Attack", 0.1f, "OnAttackStart");
				clips.AddEvent("Attack", 0.5f, "OnAttack");
				// every animal gets the Fly clip's wing sound, not only the flyer
				clips.AddEvent("Fly", 0.3f, "PlayWingSND");
				var parts = animal.GetComponent<AnimalComponentManager>();
				Part(animal, "Body", typeof(MeshRenderer));
				// the animal's sight: a trigger sphere that the reach ray passes through
				var sight = Part(animal, "AutoTarget", typeof(SphereCollider), typeof(AnimalsAutoTarget));
				sight.layer = LayerMask.NameToLayer("Ignore Raycast");
				sight.GetComponent<SphereCollider>().isTrigger = true;
				parts.autoTarget = sight.GetComponent<AnimalsAutoTarget>();
				parts.snd = Part(animal, "Sounds", typeof(NPCSound)).GetComponent<NPCSound>();
				// every public field of NPCSound typed MySound gets its own child, named after the
				// field, with an AudioSource and a clip of that name; a MySound field added to
				// NPCSound is picked up here with no other change
				foreach (var field in typeof(NPCSound).GetFields().Where(f => f.FieldType == typeof(MySound)))
				{
					var sound = Part(parts.snd.gameObject, field.Name, typeof(AudioSource), typeof(MySound));
					sound.GetComponent<AudioSource>().clip = new AudioClip { name = field.Name };
					field.SetValue(parts.snd, sound.GetComponent<MySound>());
				}
				var npc = animal.GetComponent<NPCAnimalController>();
				npc.componentManager = parts;
				npc.animalObject = animal.GetComponent<AnimalObject>();
				Filled(animal);
				npc.TargetObject = null; // no target yet: the filled child stays as the animal's "TargetObject" point
				Resources.Register("prefab/Dinos/" + name, animal);
			}
			// the hand-held models are bare prefabs: no components, not filled
			foreach (var model in new[] { "StoneAxe", "CrystallSword", "Bow", "Torch", "LeafArmor" })
			{
				Resources.Register("prefab/Weapon/" + model, Prefab(model));
			}
			Resources.Register("prefab/Bullet/Arrow", Filled(Prefab("Arrow", typeof(Bullet))));
			var firecamp = Prefab("Firecamp", typeof(BoxCollider), typeof(BuildBlock), typeof(CraftPlace));
			firecamp.layer = LayerMask.NameToLayer("Buildings");
			// the CraftPlace type is the same string as the prefab name
			firecamp.GetComponent<CraftPlace>().type = "Firecamp";
			firecamp.tag = "House";
			Resources.Register("prefab/Buildings/Firecamp", Filled(firecamp));
			RegisterLootPrefabs();
			RegisterWorldPrefabs();
		}

		// a part of a prefab (an asset too)
		private static GameObject Part(GameObject prefab, string name, params Type[] components)
		{
			var part = Prefab(name, components);
			// worldPositionStays false keeps the part's local position, rotation and scale, so it
			// sits at the prefab's origin
			part.transform.SetParent(prefab.transform, false);
			return part;
		}

		/// <summary>
		/// fills the prefab and hands it back, so a call can wrap Prefab(...) inline
		/// </summary>
		private static GameObject Filled(GameObject prefab)
		{
			SceneManager.Fill(prefab);
			return prefab;
		}

		// the island around the spawn point: one cell of the world's grid with its resources and animals
		private static void BuildWorld(WorldToCellLoad cells)
		{
			var spawn = GetSpawnPoint.GetPoint();
			var world = new WorldToCellPointCollection();
			// the box reaches 150 m each way from spawn on x and z: for spawn (0, 0, 0) it runs
			// from (-150, 0, -150) to (150, 0, 150)
			world.InitSize(spawn - new Vector3(150f, 0f, 150f), spawn + new Vector3(150f, 0f, 150f));
			var resources = new List<WorldUniqueObjectTemplate>();
			var animals = new List<WorldUniqueObjectTemplate>();
			// six resources cycle through ResourceKinds (Bush, Stone, Tree, Bush, Stone, Tree),
			// ids 100 to 105, in a row 10 m ahead of spawn at x = 8, 12, ... 28; an empty
			// ResourceKinds would throw DivideByZeroException on the modulo
			for (var i = 0; i < 6; i++)
			{
				var (name, _) = ResourceKinds[i % ResourceKinds.Length];
				resources.Add(new WorldUniqueObjectTemplate(100 + i, name, spawn + new Vector3(8f + 4f * i, 0f, 10f), Quaternion.identity, Vector3.one));
			}
			// one animal of each kind, ids 200 up, 30 m to the left at z = 20, 35, 50, 65; the
			// 100s and 200s stay apart while there are fewer than 100 resources
			for (var i = 0; i < AnimalKinds.Length; i++)
			{
				animals.Add(new WorldUniqueObjectTemplate(200 + i, AnimalKinds[i].name, spawn + new Vector3(-30f, 0f, 20f + 15f * i), Quaternion.identity, Vector3.one));
			}
			// the objects go in before the collection is handed to cells and before cellInfo is
			// read below
			world.AddUniqueObjects(resources);
			world.AddAnimalObjects(animals);
			cells.worldPoint = world;
			// WorldObject has to be set first: ToArray runs the Select at once, and each WorldCell
			// copies cells.WorldObject as its parent
			cells.WorldObject = Child(cells.gameObject, "World", true).transform;
			cells.dictResourcesCell = world.cellInfo.Select(info => new WorldCell { info = info, parent = cells.WorldObject }).ToArray();
		}

		// the ground (the Terrain layer) around the spawn point, reaching 560 m north (far enough for the world's cells to unload
		// and load again), and south of it a lake: its floor lower down, and the water's surface (a trigger on the Water layer)
		// level with the shore
		private static void BuildGround()
		{
			var spawn = GetSpawnPoint.GetPoint();
			// worked from spawn: Ground's top is at y 0, running z -40 to 560 and x -150 to 150;
			// LakeFloor runs z -150 to -40 with its top at y -30; Water is 1 cm thick at y 0 over
			// that same span, so the shore meets the water at z -40
			foreach (var (name, center, size) in new[] { ("Ground", new Vector3(0f, -50f, 260f), new Vector3(300f, 100f, 600f)),
				("LakeFloor", new Vector3(0f, -80f, -95f), new Vector3(300f, 100f, 110f)), ("Water", new Vector3(0f, 0f, -95f), new Vector3(300f, 0.01f, 110f)) })
			{
				var ground = Root(name, false, typeof(BoxCollider));
				ground.transform.position = spawn + center;
				ground.GetComponent<BoxCollider>().size = size;
				ground.layer = LayerMask.NameToLayer(name == "Water" ? "Water" : "Terrain");
				ground.isStatic = true;
				if (name == "Water")
				{
					ground.tag = "Water";
					// a trigger, so the water reports what enters it but never blocks it
					ground.GetComponent<BoxCollider>().isTrigger = true;
				}
			}
		}

		// the player as its prefab holds it: the body, its walking and swimming colliders, the third- and first-person models
		// (their Animators' clips call the ShootControllerCharacter beside them, and the locomotion clip carries root motion),
		// and the auto target's trigger sphere
		private static GameObject BuildPlayer(SceneIsland island)
		{
			var player = Root("Player", false, typeof(Rigidbody), typeof(ThirdPersonCharacter), typeof(ThirdPersonUserControl),
				typeof(UserControlPerson), typeof(ShootController));
			player.tag = "Player";
			player.transform.position = GetSpawnPoint.GetPoint();
			var character = player.GetComponent<ThirdPersonCharacter>();
			// the capsule child starts active and the box child inactive; both sit 1 m up
			character.CapsuleCollider = Child(player, "CapsuleCollider", true, typeof(CapsuleCollider)).transform;
			character.CapsuleCollider.GetComponent<CapsuleCollider>().center = Vector3.up;
			character.BoxCollider = Child(player, "BoxCollider", false, typeof(BoxCollider)).transform;
			character.BoxCollider.GetComponent<BoxCollider>().center = Vector3.up;
			// a collider on a child carries the child's own tag, so each needs "Player" as well
			character.CapsuleCollider.tag = character.BoxCollider.tag = "Player";
			// the third-person model starts active, the first-person one inactive
			character.modelThird = Child(player, "modelThird", true, typeof(Animator), typeof(ShootControllerCharacter));
			character.modelFirst = Child(player, "modelFirst", false, typeof(Animator), typeof(ShootControllerCharacter));
			character.m_AnimatorThird = character.modelThird.GetComponent<Animator>();
			character.m_AnimatorFirst = character.modelFirst.GetComponent<Animator>();
			// both models get the same clip events, so either view drives its
			// ShootControllerCharacter alike; in each action clip OnAttackStart (0.1) comes before
			// the action or shot (0.2 to 0.4) and OnAttackEnd (0.7) after it; Take switches the
			// weapon at 0.25 and ends at 0.5
			foreach (var clips in new[] { character.m_AnimatorThird, character.m_AnimatorFirst })
			{
				clips.AddRootMotion("Forward", 5f);
				foreach (var action in new[] { "Attack", "Action", "AttackDistance" })
				{
					clips.AddEvent(action, 0.1f, "OnAttackStart");
					clips.AddEvent(action, 0.7f, "OnAttackEnd");
				}
				clips.AddEvent("Attack", 0.4f, "PlayerActionActionEvent");
				clips.AddEvent("Action", 0.4f, "PlayerActionActionEvent");
				clips.AddEvent("AttackDistance", 0.2f, "ShootStart");
				clips.AddEvent("AttackDistance", 0.4f, "ShootEvent");
				clips.AddEvent("Take", 0.25f, "SwitchWeaponEvent");
				clips.AddEvent("Take", 0.5f, "SwitchWeaponEnd");
			}
			var autoTarget = Child(player, "PlayerAutoTarget", true, typeof(SphereCollider), typeof(PlayerAutoTarget));
			autoTarget.layer = LayerMask.NameToLayer("Ignore Raycast");
			autoTarget.GetComponent<SphereCollider>().isTrigger = true;
			// on Ignore Raycast, so rays pass through the 5 m sphere
			autoTarget.GetComponent<SphereCollider>().radius = 5f;
			island.playerAutoTarget = autoTarget.GetComponent<PlayerAutoTarget>();
			return player;
		}

		// the world, the player and the island's own controllers
		private static void BuildIsland()
		{
			var island = Root("SceneIsland", false, typeof(SceneIsland)).GetComponent<SceneIsland>();
			// the console and the FPS counter that the admin panel switches, off until it shows them
			island.consoleObj = Child(island.gameObject, "Console", false);
			island.fpsObj = Child(island.gameObject, "FPS", false);
			// a copy of SceneList, so changes to the manager's list never reach the shared array
			Root("SceneLoadManager", false, typeof(SceneLoadManager)).GetComponent<SceneLoadManager>().scenelist = new List<string>(SceneList);
			var weather = Root("TOD_Sky", false, typeof(TOD_Sky), typeof(TOD_Weather)).GetComponent<TOD_Weather>();
			Root("PullObjects", false, typeof(PullObjects));
			var sounds = Root("Sounds", false, typeof(MenuSound), typeof(PlayerSound), typeof(PlayerMoveSound), typeof(ClickSound), typeof(MusicController));
			// each sound component on the Sounds object goes through Sounds(owner) in turn
			foreach (var owner in sounds.GetComponents<MonoBehaviour>())
			{
				Sounds(owner);
			}
			Root("AverageFPS", false, typeof(AverageFPS)).GetComponent<AverageFPS>().RangeFog = 1f;
			// the ground comes before the player is placed at the spawn point on it; the player
			// comes before the rain, WorldToCellLoad and TameManager, which take its transform
			BuildGround();
			var player = BuildPlayer(island);
			island.player = player.transform;
			weather.rainController = Root("Rain", false, typeof(RainController)).GetComponent<RainController>();
			weather.rainController.Player = player.transform;
			Child(weather.rainController.gameObject, "RainParticles", true, typeof(ParticleSystem));
			Sounds(weather.rainController);
			// the camera's pivot follows the player; the camera itself sits behind and above it, and a swipe turns the pivot
			var pivot = Root("Camera", false, typeof(ThirdPersonCameraController)).GetComponent<ThirdPersonCameraController>();
			pivot.m_cam = Child(pivot.gameObject, "m_cam", true, typeof(Camera)).transform;
			pivot.m_cam.tag = "MainCamera";
			// 15 m above and 25 m behind the pivot; the vertical turn stays between -30 and 60
			// degrees
			pivot.m_cam.localPosition = new Vector3(0f, 15f, -25f);
			pivot.rotationSensitivity = 1f;
			pivot.yMinLimit = -30f;
			pivot.yMaxLimit = 60f;
			Root("SaveManager", false, typeof(SaveManager), typeof(AutoSave));
			// the resource spawner takes Unique objects and the animal spawner Animal ones,
			// matching AddUniqueObjects and AddAnimalObjects in BuildWorld
			Root("SpawnResources", false, typeof(SpawnResourceController)).GetComponent<SpawnResourceController>().spawnControllerType = UniqueObjectType.Unique;
			Root("SpawnAnimals", false, typeof(SpawnAnimalController)).GetComponent<SpawnAnimalController>().spawnControllerType = UniqueObjectType.Animal;
			Root("SpawnBuildings", false, typeof(SpawnBuildingController));
			Root("SpawnDropBoxes", false, typeof(SpawnDropBoxController));
			var cells = Root("WorldToCellLoad", false, typeof(WorldToCellLoad)).GetComponent<WorldToCellLoad>();
			// TargetPoint is set before BuildWorld fills the grid
			cells.TargetPoint = player.transform;
			BuildWorld(cells);
			Root("StatsCounter", false, typeof(StatsCounter));
			Root("TameManager", false, typeof(TameManager)).GetComponent<TameManager>().Player = player.transform;
			// built last, with every root above already in the scene
			BuildWorldPlay(player.GetComponent<ThirdPersonCharacter>(), weather);
		}

		// the HUD and the game's panels, switched off until the code shows them
		private static void BuildGameUI()
		{
			// the casts to RectTransform below throw InvalidCastException unless this root's
			// transform is a RectTransform
			var scene = Root("SceneController", true, typeof(SceneController));
			var controller = scene.GetComponent<SceneController>();
			var shown = controller.tutorialObject = new TutorialObjectStruct();
			// the HUD: StartGame shows it; the stick (JoystickController) is the panel itself
			// behind the HUD, the screen a swipe turns the camera on (sized by the UI canvas)
			var swipe = controller.panelOnPointerEvent = Child<PanelOnPointerEvent>(scene, "panelOnPointerEvent");
			swipe.toucheInputDeltaMy = new ToucheInputDelta { mainCanvas = (RectTransform)scene.transform };
			// the tutorial's pointer to its target, on the screen's canvas, and the sprite it shows over a target in view
			var target = controller.targetUI = Child<TargetUI>(scene, "targetUI");
			target.mainCanvas = (RectTransform)scene.transform;
			target.AxeTargetPrefab = Prefab("AxeTarget", typeof(SpriteRenderer));
			var hud = Child(scene, "panelController", false, typeof(PanelController), typeof(JoystickController));
			// the stick's knob: the tutorial shows it once the player may walk
			shown.panelJoystick = Child<Image>(hud, "stick").gameObject;
			hud.GetComponent<JoystickController>().stick = (RectTransform)shown.panelJoystick.transform;
			// the HP and food bars, and the pet's HP bar on its pad, shown while there is a pet
			var sliders = Child<SlidersController>(hud, "SlidersController");
			sliders.HPBar = Bar(sliders.gameObject, "HPBar");
			sliders.FoodBar = Bar(sliders.gameObject, "FoodBar");
			sliders.petHPPad = Child(sliders.gameObject, "petHPPad", true);
			sliders.petHPBar = Bar(sliders.petHPPad, "petHPBar");
			var menu = Child(hud, "PanelSliderMenu", true, typeof(PanelSliderMenu), typeof(Animator));
			shown.PanelSliders = menu;
			shown.BtnSettings = Button(menu, "BtnSettings", menu.GetComponent<PanelSliderMenu>(), "OpenSettings").gameObject;
			// the bag's button stands beside the menu: the tutorial shows it while the menu is hidden
			shown.btnInventory = Button(hud, "BtnInventory", menu.GetComponent<PanelSliderMenu>(), "OpenInventory").gameObject;
			// Substring(4) drops "Open", giving BtnCraft, BtnShop, BtnMap and BtnPet; the Find
			// calls below look up two of those names and get null if a handler is renamed
			foreach (var open in new[] { "OpenCraft", "OpenShop", "OpenMap", "OpenPet" })
			{
				Button(menu, "Btn" + open.Substring(4), menu.GetComponent<PanelSliderMenu>(), open);
			}
			controller.CraftButtonTransform = menu.transform.Find("BtnCraft");
			controller.DinoButtonTransform = menu.transform.Find("BtnPet");
			var jump = Child(hud, "BtnJump", true, typeof(Button), typeof(ButtonHandler));
			// the virtual button name CrossPlatformInput reports the press under
			jump.GetComponent<ButtonHandler>().Name = "Jump";
			shown.BtnJump = jump;
			// the screenshot share: PanelShare lives in UI_Other
			shown.btnShareScreen = Button(hud, "BtnShareScreen", () => SceneOther.instance.panelShare.StartShareScreenShot()).gameObject;
			var fast = Child<PanelInventoryFast>(hud, "panelInventoryFast");
			shown.PanelFastInventory = fast.gameObject;
			BuildQuickBar(fast);
			var interaction = Child<PanelInteraction>(hud, "panelInteraction");
			interaction.imgActionCD = Bar(interaction.gameObject, "imgActionCD");
			BuildActions(interaction, hud, jump);
			BuildAddStat(sliders);
			shown.BtnAction = interaction.gameObject;
			var ride = Child<PanelInteractionRide>(hud, "panelInteractionRide", false);
			ride.imgActionCD = Bar(ride.gameObject, "imgActionCD");
			var tame = Child<PanelInteractionTame>(hud, "panelInteractionTame");
			tame.btnSaddle = Button(tame.gameObject, "btnSaddle", tame, "BtnSaddleClick");
			shown.MountButton = tame.btnSaddle.gameObject;
			tame.btnSwichPetType = Button(tame.gameObject, "btnSwichPetType", tame, "BtnSwithPetTypeClick");
			tame.btnSwichPetType.gameObject.AddComponent<Image>();
			tame.btnNursePet = Button(tame.gameObject, "btnNursePet", tame, "AddPetHPButton");
			tame.spritePetType = new[] { new Sprite { name = "AGGRESSIVE" }, new Sprite { name = "INDIFFERENT" }, new Sprite { name = "GUARD" } };
			tame.objPlayer = new[] { interaction.gameObject };
			tame.objRide = new[] { ride.gameObject };
			BuildRide(ride, tame);
			controller.SalesButton = Child<Button>(hud, "SalesButton");
			shown.BtnSales = controller.SalesButton.gameObject;
			Child<Image>(shown.BtnSales, "Icon");
			controller.OfferButton = Child<Button>(hud, "OfferButton");
			shown.BtnOpenOffer = controller.OfferButton.gameObject;
			var chest = Child<RewardedVideoChecker>(hud, "RewardedChest");
			chest.ChestButton = Button(chest.gameObject, "ChestButton", chest, "OpenChest").gameObject;
			chest.ChestButton.SetActive(false);
			// the windows the code opens
			BuildChest(scene);
			BuildLoot(scene);
			BuildPopups(scene);
			BuildWorldPanels(controller, scene, hud.GetComponent<JoystickController>());

			var option = Root("SceneOption", true, typeof(SceneOption));
			var panelOption = Child<PanelOption>(option, "panelOption", false);
			// one tab per OptionTabs; the tutorial's tabs also carry the EventTrigger PanelOption switches off
			var tabs = Child(panelOption.gameObject, "Tabs", true, typeof(ToggleGroup));
			// eight slots indexed by (int)OptionTabs, so the enum's values must fall in 0 to 7; an
			// index with no member names its tab by number, as in "Tab7"
			panelOption.toggleGroup = new Toggle[8];
			panelOption.panelGroup = new GameObject[8];
			panelOption.toggleTextGroup = new GameObject[8];
			for (var i = 0; i < 8; i++)
			{
				var tab = panelOption.toggleGroup[i] = Child<Toggle>(tabs, "Tab" + (OptionTabs)i);
				tab.group = tabs.GetComponent<ToggleGroup>();
				tab.onValueChanged.AddPersistentListener(panelOption, "ToogleOnValueChanged");
			}
			// only these four tabs get a click trigger, on top of the value-changed listener every
			// tab has
			foreach (var (tab, method) in new[] { (OptionTabs.Bag, "ToogleInventoryClick"), (OptionTabs.Craft, "ToogleCraftClick"),
				(OptionTabs.Task, "ToogleTaskClick"), (OptionTabs.Pet, "TooglePetClick") })
			{
				var click = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick };
				click.callback.AddPersistentListener(panelOption, method);
				panelOption.toggleGroup[(int)tab].gameObject.AddComponent<EventTrigger>().triggers.Add(click);
			}
			panelOption.panelGroup[(int)OptionTabs.Player] = BuildCharacter(panelOption.gameObject).gameObject;
			panelOption.panelGroup[(int)OptionTabs.Bag] = BuildInventory(panelOption.gameObject).gameObject;
			var craft = BuildCraft(panelOption.gameObject);
			panelOption.panelGroup[(int)OptionTabs.Craft] = craft.gameObject;
			// the craft tab's weapons toggle tells the tutorial it was chosen
			var weapons = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick };
			weapons.callback.AddPersistentListener(panelOption, "ToogleCraftWeaponClick");
			// index 1 is the weapons toggle, so this depends on the order BuildCraft makes its
			// toggles in
			craft.toggleGroup[1].gameObject.AddComponent<EventTrigger>().triggers.Add(weapons);
			panelOption.panelGroup[(int)OptionTabs.Map] = BuildMap(panelOption.gameObject).gameObject;
			panelOption.panelGroup[(int)OptionTabs.Shop] = BuildShop(panelOption.gameObject).gameObject;
			panelOption.panelGroup[(int)OptionTabs.Settings] = BuildSettings(panelOption.gameObject).gameObject;
			panelOption.panelGroup[(int)OptionTabs.Pet] = BuildPet(panelOption.gameObject).gameObject;
			panelOption.CloseButton = Button(panelOption.gameObject, "CloseButton", panelOption, "Hide").gameObject;
			// must come after SalesButton is set above, or the checker gets null
			Child<SalesChecker>(option, "Checker", false).SalesButton = controller.SalesButton;

			BuildNews(hud, controller);
			BuildRoulette(hud, shown);
			BuildTutorial(Child<TutorialController>(Root("SceneTutorial", true, typeof(SceneTutorial)), "tutorialController", false));
			// the quests: SceneContext (auto run) with the installers ObritraChecker.Init and PanelPetResTimerPanel.Init take
			var quest = Root("SceneQuest", true, typeof(SceneQuest), typeof(SceneContext), typeof(ObritraInstaller), typeof(PetInstaller));
			quest.GetComponent<SceneContext>().autoRun = true;
			Child<ObritraChecker>(quest, "ObritraChecker");
			Child<AtomicActionChecker>(quest, "AtomicActionChecker");
			Child<TimerChecker>(quest, "TimerChecker");
			Child<PetTimerChecker>(quest, "PetTimerChecker");
			BuildQuests(quest, panelOption);
		}
		// a bar the code fills (Image type Filled)
		private static Image Bar(GameObject parent, string name)
		{
			var bar = Child<Image>(parent, name);
			// Filled, so the code sets the bar through fillAmount, 0 empty to 1 full
			bar.type = Image.Type.Filled;
			return bar;
		}
	}
}
