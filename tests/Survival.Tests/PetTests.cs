// Pets: the Dino tab (tame, colours, call, dismiss, resurrect and the timer), the pet in the world (follow, modes), riding and nursing.
using System.Linq;
using Host;
using Survival.Interface.Game.Pet;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Survival.Tests
{
	public class PetTests : GameTest
	{
		/// <summary>
		/// Read through MyPlayer on each use, so a test that replaces MyPlayer.instance.pet sees
		/// the new one.
		/// </summary>
		private static PlayerPet Pet
		{
			get { return MyPlayer.instance.pet; }
		}

		private static GameObject PetInWorld
		{
			// The pet's object on the island; the tests below expect null after a dismiss, a death
			// or a failed call.
			get { return SceneIsland.instance.tameManager.Pet; }
		}

		private static PetRessurectionTimer Timer
		{
			// Single fails unless the first list holds exactly one resurrection timer.
			get { return Assert.Single(Object.FindObjectOfType<PetTimerChecker>().Timers.Timers[0]); }
		}

		private static bool Interactable(string name)
		{
			return Player.Find(name).GetComponent<Button>().interactable;
		}

		// the option menu's Dino tab, the first dino (Galimim) selected
		private static void OpenDinoTab()
		{
			Player.Do("tap", "BtnInventory");
			Player.Do("tap", "TabPet");
		}

		private static void Tame(string name)
		{
			// Tames by buying the pet straight from its template, with no egg and no UI.
			MyPlayer.instance.petCollection.BuyPet(ParseObjects.instance.npcs.GetTemplateByName(name));
		}

		// a tamed Galimim called beside the player
		private static void CallGalimim()
		{
			Tame("Galimim");
			MyPlayer.instance.petCollection.CallPet("Galimim", NPCColorEnum.NORMAL);
			// A second of engine time lets the pet appear in the world before the tests look at
			// it.
			EngineLoop.Run(1f);
		}

		[Fact]
		public void AnEggTamesTheGalimim()
		{
			StartIsland(0, true);
			MyPlayer.instance.AddItem("Egg", 1);
			OpenDinoTab();
			// One egg, shown as 1/1, makes the button read Tame.
			Assert.Equal("Tame", Text("TameButton/textStatus"));
			Assert.Equal("1/1", Text("TameButton/textCount"));

			Player.Do("tap", "TameButton");

			Assert.True(MyPlayer.instance.petCollection.isTame("Galimim"));
			Assert.Equal(0, Count("Egg"));
			// A newly tamed pet starts at full HP, shown as 100/100, and can be selected.
			Assert.Equal("100/100", Text("panelPetTame/txtHP"));
			Assert.True(Player.Find("panelColor/btnSelectPet").activeInHierarchy);
		}

		/// <summary>
		/// Rows other than the first, with no eggs or too few. The button reads Get, and a tap
		/// opens the roulette without taming or spending the eggs.
		/// </summary>
		[Theory]
		[InlineData("Item_0", 0)]
		[InlineData("Item_1", 4)]
		[InlineData("Item_3", 2)]
		public void TooFewEggsOpenTheRouletteAndTameNothing(string row, int eggs)
		{
			StartIsland(0, true);
			// With 0, no AddItem call is made.
			if (eggs > 0)
			{
				MyPlayer.instance.AddItem("Egg", eggs);
			}
			OpenDinoTab();
			Player.Do("tap", "Dinos/" + row);
			Assert.Equal("Get", Text("TameButton/textStatus"));

			Player.Do("tap", "TameButton");

			Assert.True(SceneRoulette.instance.panelRoulette.gameObject.activeSelf);
			Assert.Empty(MyPlayer.instance.petCollection.pets);
			Assert.Equal(eggs, Count("Egg"));
		}

		[Fact]
		public void TheInfoTellsTheDinosStory()
		{
			StartIsland(0, true);
			OpenDinoTab();

			Player.Do("tap", "InfoButton");

			Assert.Equal("Galimim", Text("panelPetInfo/txtName"));
			Assert.StartsWith("A fast runner", Text("panelPetInfo/txtInfo"));
			Player.Do("tap", "panelPetInfo/BtnClose");
			// The info panel must be inactive after Close; it is reached as a child of
			// panelPetTame.
			Assert.False(Player.Find("panelPetTame").transform.Find("panelPetInfo").gameObject.activeSelf);
		}

		[Fact]
		public void GoldBuysAColourAndThePetComesInIt()
		{
			StartIsland(0, true);
			Tame("Galimim");
			// Exactly 100 gold for a colour priced at 100, so a successful buy leaves 0.
			Balance.golds = 100;
			OpenDinoTab();
			Player.Do("tap", "Colors/Item_1");
			// Item_1 is GREEN, as the isBuyColor check after the buy shows.
			Assert.Equal("100", Text("Colors/Item_1/textCost"));

			Player.Do("tap", "btnBuyColor");

			Assert.True(MyPlayer.instance.petCollection.isBuyColor("Galimim", NPCColorEnum.GREEN));
			Assert.Equal(0, Balance.golds);
			// A bought colour hides its price.
			Assert.False(Player.Find("Colors/Item_1").transform.Find("textCost").gameObject.activeSelf);
			Player.Do("tap", "btnSelectPet");
			Assert.Equal(NPCColorEnum.GREEN, Pet.color);
			// The called pet wears the material named after dino and colour, and it appears 0.5 to
			// 5 units from the player.
			Assert.Equal("Galimim_GREEN", PetInWorld.GetComponentInChildren<Renderer>().sharedMaterial.name);
			Assert.InRange(Vector3.Distance(PetInWorld.transform.position, UserControlPerson.instance.position), 0.5f, 5f);
			Assert.True(Player.Find("btnUnSelectPet").activeInHierarchy);
		}

		[Fact]
		public void InPixelModeAPetHasOneColourAlsoAfterATapOnIt()
		{
			// Pixel mode with a Lion: after a tap on the first colour, the colour list still has
			// one entry.
			StartIsland(0, true, pixel: true);
			Tame("Lion");
			OpenDinoTab();
			Player.Do("tap", "Dinos/Item_1");

			Player.Do("tap", "Colors/Item_0");

			Assert.Single(Player.Find("Colors").GetComponentsInChildren<PanelPetTameColor>());
		}

		[Fact]
		public void DismissSendsThePetAway()
		{
			StartIsland(0, true);
			CallGalimim();
			OpenDinoTab();

			Player.Do("tap", "btnUnSelectPet");

			// Dismissing removes the world object but keeps the stored HP at 100.
			Assert.False(Pet.IsInit);
			Assert.Null(PetInWorld);
			Assert.True(Player.Find("btnSelectPet").activeInHierarchy);
			Assert.Equal(100f, MyPlayer.instance.petCollection.GetHP("Galimim"));
		}

		[Fact]
		public void ADeadPetComesBackWhenItsTimerEnds()
		{
			StartIsland(0, true);
			CallGalimim();
			// Galimim has 100 HP here, so -100 kills it, removes the world object and starts a
			// resurrection timer.
			Pet.AddHP(-100f);
			OpenDinoTab();
			Assert.Null(PetInWorld);
			Assert.Equal("0/1", Text("TameButton/textCount"));
			// The timer text starts with 00:09:5, so it is just under ten minutes from the end.
			Assert.StartsWith("00:09:5", Text("ResPanel/txtTimer"));

			// One-second steps let 600 seconds pass in few frames; the step is set back to 0.02
			// afterwards.
			EngineLoop.StepSeconds = 1f;
			EngineLoop.Run(600f);
			EngineLoop.StepSeconds = 0.02f;

			Assert.Equal(100f, MyPlayer.instance.petCollection.GetHP("Galimim"));
			Assert.Equal("100/100", Text("panelPetTame/txtHP"));
			Assert.True(Player.Find("btnSelectPet").activeInHierarchy);
		}

		[Fact]
		public void ADeadPetsTimerOutlivesClosingTheApp()
		{
			StartIsland(0, true);
			CallGalimim();
			Pet.AddHP(-100f);
			// After a quit, the wait for saves and a fresh start, the end time must come back
			// unchanged rather than restart.
			var end = Timer.EndTime;

			// WaitForSaves holds until the save threads finish, before NewStart resets the
			// statics.
			EngineLoop.Quit();
			Player.WaitForSaves();
			NewStart();
			StartIsland(0, false);

			Assert.Equal("Galimim", Timer.DinoName);
			Assert.Equal(end, Timer.EndTime);
		}

		[Fact]
		public void EggsResurrectADeadPetAtOnce()
		{
			StartIsland(0, true);
			CallGalimim();
			Pet.AddHP(-100f);
			// With one egg, the dead pet's button reads Resurrect. Using it restores full HP,
			// spends the egg and removes the timer.
			MyPlayer.instance.AddItem("Egg", 1);
			OpenDinoTab();
			Assert.Equal("Resurrect", Text("TameButton/textStatus"));

			Player.Do("tap", "TameButton");

			Assert.Equal(100f, MyPlayer.instance.petCollection.GetHP("Galimim"));
			Assert.Equal(0, Count("Egg"));
			Assert.Empty(Object.FindObjectOfType<PetTimerChecker>().Timers.Timers[0]);
			Assert.True(Player.Find("btnSelectPet").activeInHierarchy);
		}

		[Fact]
		public void ACalledPetFollowsThePlayer()
		{
			StartIsland(0, true);
			CallGalimim();

			// Walks with the stick, then waits; the pet must end 1 to 6 units away and at the
			// player's height to zero decimals.
			Player.Do("hold", "panelController 0 100 3");
			Player.Do("wait", "5");

			Assert.InRange(Vector3.Distance(PetInWorld.transform.position, UserControlPerson.instance.position), 1f, 6f);
			Assert.Equal(UserControlPerson.instance.position.y, PetInWorld.transform.position.y, 0);
		}

		[Fact]
		public void SaddledThePetCarriesThePlayerWithTheStickUntilHeGetsOff()
		{
			StartIsland(0, true);
			CallGalimim();
			Assert.True(Interactable("btnSaddle"));

			Player.Do("tap", "btnSaddle");
			Assert.True(Pet.isRiding);
			// While riding, the player is a child of the pet's transform, so moving the pet
			// carries him.
			Assert.Same(PetInWorld.transform, UserControlPerson.instance.transform.parent);
			var start = PetInWorld.transform.position;
			Player.Do("hold", "panelController 0 100 2");
			// Riding covers 20 to 45 units in the same hold that walks the player 5 to 15 units on
			// foot in HandsTests.
			Assert.InRange(Vector3.Distance(start, PetInWorld.transform.position), 20f, 45f);
			Assert.Equal(start.y, PetInWorld.transform.position.y, 0);

			Player.Do("tap", "btnUnSaddle");
			Assert.False(Pet.isRiding);
			Assert.Null(UserControlPerson.instance.transform.parent);
			// Getting off clears the parent and brings back the interaction panel.
			Assert.True(Player.Find("panelInteraction").activeSelf);
		}

		[Fact]
		public void ALitopternaCalledAfterOneWasHuntedCarriesThePlayerToo()
		{
			StartIsland(0, true);
			var wild = Object.FindObjectsOfType<AnimalObject>().First(animal => animal.name == "Litopterna");
			wild.DespawnObject(); // hunted: it falls, and its body goes back to the pool
			// Eleven seconds pass before the call, so the body is back in the pool.
			EngineLoop.Run(11f);
			Tame("Litopterna");
			MyPlayer.instance.petCollection.CallPet("Litopterna", NPCColorEnum.NORMAL);
			EngineLoop.Run(1f);
			// Same object: the called pet is the hunted animal's body, taken from the pool.
			Assert.Same(wild.gameObject, PetInWorld);

			Player.Do("tap", "btnSaddle");
			var start = PetInWorld.transform.position;
			Player.Do("hold", "panelController 0 100 2");

			Assert.InRange(Vector3.Distance(start, PetInWorld.transform.position), 20f, 45f);
		}

		[Fact]
		public void TheModeButtonCyclesAndAnAggressivePetAttacksAnAnimalNearby()
		{
			StartIsland(0, true);
			CallGalimim();
			// GUARD at the call, AGGRESSIVE after one tap, and GUARD again after two more, so the
			// button cycles through three modes.
			Assert.Equal(PlayerPetType.GUARD, Pet.type);

			Player.Do("tap", "btnSwichPetType");
			Assert.Equal(PlayerPetType.AGGRESSIVE, Pet.type);
			var lion = Object.FindObjectsOfType<NPCAnimalController>().First(animal => animal.name == "Lion");
			// The player stands 6 units from the Lion and Warp brings the pet to him. Within 12
			// seconds the pet must target the Lion and bring its HP below 150.
			UserControlPerson.instance.SetPosition(lion.transform.position + new Vector3(6f, 0f, 0f), Quaternion.identity);
			PetInWorld.GetComponent<PetController>().Warp();
			Player.Do("wait", "12");
			Assert.Same(lion.transform, PetInWorld.GetComponent<PetController>().TargetObject);
			Assert.True(MyPlayer.instance.animals.GetAnimal(lion.animalObject.uniqueId, 1002).hp < 150f);

			Player.Do("tap", "btnSwichPetType");
			Player.Do("tap", "btnSwichPetType");
			Assert.Equal(PlayerPetType.GUARD, Pet.type);
		}

		[Fact]
		public void AnUnderwaterPetHitsATargetWithinItsDoubledRange()
		{
			StartIsland(0, true);
			CallGalimim();
			Pet.template.tame.canUnderwater = true; // as a swimmer's tame says (the data holds none)
			var pet = PetInWorld.GetComponent<PetController>();
			var lion = Object.FindObjectsOfType<NPCAnimalController>().First(animal => animal.name == "Lion");
			// The target is set directly, and the attack's two steps are called in order (start,
			// then hit) with no frames in between.
			lion.transform.position = pet.transform.position + new Vector3(2.5f, 0f, 0f);
			pet.TargetObject = lion.transform;

			pet.OnAttackStart();
			pet.OnAttack();

			Assert.True(MyPlayer.instance.animals.GetAnimal(lion.animalObject.uniqueId, 1002).hp < 150f);
		}

		[Fact]
		public void AnAnimalSwimmingAtThePlayerStopsTurningWhenItIsDisabled()
		{
			StartIsland(0, true);
			var lion = Object.FindObjectsOfType<NPCAnimalController>().First(animal => animal.name == "Lion");
			lion.animalObject.template.tame.canUnderwater = true; // as a swimmer's tame says (the data holds none)
			UserControlPerson.instance.SetPosition(GetSpawnPoint.GetPoint() + new Vector3(0f, -20f, -60f), Quaternion.identity); // in the lake
			lion.transform.position = UserControlPerson.instance.position + new Vector3(8f, 0f, 0f);
			lion.transform.rotation = Quaternion.identity;
			// Steps up to 500 frames until the Lion's rotation changes from identity.
			for (var frames = 0; frames < 500 && lion.transform.rotation.Equals(Quaternion.identity); frames++)
			{
				EngineLoop.Step();
			}
			Assert.True(UserControlPerson.instance.m_Character.inWater);

			// Once the Lion is disabled, another second must leave its rotation as it was.
			lion.gameObject.SetActive(false);
			var turned = lion.transform.rotation;
			EngineLoop.Run(1f);

			Assert.Equal(turned, lion.transform.rotation);
		}

		[Fact]
		public void AnNPCWithoutATameElementIsNotTamable()
		{
			// Two templates in memory; GetTame must return only the one with a tame element.
			var npcs = new NPCCollection { NPCs = new[] { new NPCTemplate { name = "Wolf" }, new NPCTemplate { name = "Galimim", tame = new NPCTemplateTame { item = "Egg" } } } };

			Assert.Equal("Galimim", Assert.Single(npcs.GetTame()).name);
		}

		[Fact]
		public void ASaveWithoutAPetLoadedOverACalledOneLeavesNoPetInTheWorld()
		{
			StartIsland(0, true);
			CallGalimim();

			MyPlayer.instance.pet = new PlayerPet(); // as MyPlayer.Load takes the save's pet
			MyPlayer.instance.pet.Load();

			// Loading a pet with nothing in it must remove the called one and its controller.
			Assert.Null(PetInWorld);
			Assert.Null(SceneIsland.instance.tameManager.petController);
		}

		[Fact]
		public void AMissingBalanceFileIsWrittenAndRead()
		{
			// With no balance file in the fresh data folder, loading gives 0 golds and writes the
			// file.
			var balance = Survival.Save.PetsData.LoadFromPersistentData(Application.persistentDataPath + "/data");

			Assert.Equal(0f, balance.Golds);
			Assert.True(System.IO.File.Exists(dataFolder + "/data/balance.xml"));
		}

		[Fact]
		public void APetWithoutATemplateIsNotCalled()
		{
			StartIsland(0, true);

			// An unknown template name leaves the pet uninitialised and puts nothing in the world.
			Pet.SetPet("Nothing", NPCColorEnum.NORMAL, 100f, UserControlPerson.instance.position, Quaternion.identity);

			Assert.False(Pet.IsInit);
			Assert.Null(PetInWorld);
		}

		[Fact]
		public void APetsBodyBackInTheWildGetsAnAnimalController()
		{
			StartIsland(0, true);
			var body = Object.FindObjectsOfType<AnimalObject>().First(animal => animal.name == "Lion").GetComponent<AnimalComponentManager>();
			// Switches the Lion's body to pet and back; its NPCAnimalController must then point at
			// this manager again.
			body.SetPet();

			body.SetNPC();

			Assert.Same(body, body.GetComponent<NPCAnimalController>().componentManager);
		}

		/// <summary>
		/// A wounded pet with medicine is nursed to 80 and uses the medicine (e.g. 50 wound: 50 HP,
		/// then 80). Without medicine the button is off, and an unwounded pet cannot be nursed even
		/// with medicine.
		/// </summary>
		[Theory]
		[InlineData(50f, 1, true)]
		[InlineData(50f, 0, false)]
		[InlineData(0f, 1, false)]
		public void MedicineNursesAWoundedPet(float wound, int medicine, bool nursed)
		{
			StartIsland(0, true);
			CallGalimim();
			Pet.AddHP(-wound);
			if (medicine > 0)
			{
				MyPlayer.instance.AddItem("Medicine", medicine);
			}
			Player.Do("wait", "1");
			Assert.Equal(nursed, Interactable("btnNursePet"));

			Player.Do("tap", "btnNursePet");

			// Without nursing, HP stays at 100 minus the wound: 50 in the second case, 100 in the
			// third.
			Assert.Equal(nursed ? 80f : 100f - wound, Pet.HP);
			Assert.Equal(nursed ? 0 : medicine, Count("Medicine"));
		}
	}
}
