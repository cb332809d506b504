/*
 * Drives the on-screen action button: it tracks which world object is selected, picks the button
 * sprite for it, and runs the matching action when the button is pressed. A selection comes from a
 * screen tap (OnPointerDown), from the auto-target loop, or is dropped by the range loop; CheckAll
 * then sorts it into a CheckResult and caches the matching component. BtnActionClick reads that
 * cached state and, for timed actions, calls ActionStartInit to store the action type on MyPlayer
 * and the cooldown. ActionStart (called from outside) starts the cooldown overlay, and ActionEvent
 * applies the gather or attack once and resets the action type. Two repeating 0.1 s loops and the
 * event listeners run only while the component is enabled.
 */
using Survival.Interface.Game.Tutorial;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class PanelInteraction : MonoBehaviour
{
	public enum CheckResult
	{
		None,
		Animal,
		Resource,
		DropboxObject,
		SavePoint,
		PlayerChest,
		CraftPlace
	}

	/// <summary>
	/// Shown on entering water and hidden on ground; the first entry is also the button that
	/// OnWaterSwimming and UnderWaterSwimming switch.
	/// </summary>
	public GameObject[] SwimmingActive;

	public GameObject[] GroundAvtive;

	public const string SWIMMING_AXIS_NAME = "SwimmingVirtualAxis";

	private const float WAIT_TIME = 0.1f;

	public bool isShow;

	public bool btnActionIsDown;

	public bool isBusy;

	public JoystickController joystick;

	public Button btnAction;

	public Sprite spHand;

	public Sprite spAxe;

	public Sprite spKirk;

	public Sprite spSword;

	public Sprite spSwordAttack;

	public Sprite spBowShoot;

	public Sprite spDropbox;

	public Sprite spSavePoint;

	public Sprite spPlayerChest;

	public Sprite spCraftPlaceFire;

	public Image imgActionCD;

	private Image imgAction;

	private Transform player;

	private Transform selectObject;

	private UniqueObject _uniqueObject;

	private ResourcesTemplate _selectResource;

	private SavePoint savePoint;

	private PlayerChest playerChest;

	private CraftPlace craftPlace;

	private DropboxController dropboxController;

	private CrossPlatformInputManager.VirtualAxis m_swimmingVirtualAxis;

	/// <summary>
	/// Cooldown length in seconds, set by ActionStartInit from a value in milliseconds.
	/// </summary>
	private float delay;

	/// <summary>
	/// Seconds elapsed in the current cooldown, advanced by UpdateActionCD.
	/// </summary>
	private float time;

	/// <summary>
	/// Type of the current selection; BtnActionClick needs both this and the matching cached
	/// component before it acts.
	/// </summary>
	private CheckResult checkResult;

	private void OnEnable()
	{
		isShow = true;
		player = SceneIsland.instance.player;
		// Both loops run every 0.1 s until OnDisable cancels them by name.
		base.InvokeRepeating("AutoTargetRepeating", 0.1f, 0.1f);
		base.InvokeRepeating("CheckDistanceRepeating", 0.1f, 0.1f);
		Events.instance.AddListener<EventResourceDespawn>(ActionResourceDespawn);
		Events.instance.AddListener<EventAnimalDespawn>(ActionAnimalDespawn);
		Events.instance.AddListener<EventItemEqip>(ActionEqipItem);
		Events.instance.AddListener<EventBuildingSpawn>(BuildingSpawnListener);
		Events.instance.AddListener<EventBuildingDespawn>(BuildingDespawnListener);
		Events.instance.AddListener<EventDropItemDestroy>(DropItemDestroyEventListener);
		CreateVirtualAxes();
	}

	private void OnDisable()
	{
		isShow = false;
		CancelInvoke("AutoTargetRepeating");
		CancelInvoke("CheckDistanceRepeating");
		Events.instance.RemoveListener<EventResourceDespawn>(ActionResourceDespawn);
		Events.instance.RemoveListener<EventAnimalDespawn>(ActionAnimalDespawn);
		Events.instance.RemoveListener<EventItemEqip>(ActionEqipItem);
		Events.instance.RemoveListener<EventBuildingSpawn>(BuildingSpawnListener);
		Events.instance.RemoveListener<EventBuildingDespawn>(BuildingDespawnListener);
		Events.instance.RemoveListener<EventDropItemDestroy>(DropItemDestroyEventListener);
		DestroyVirtualAxes();
	}

	/// <summary>
	/// Only a despawn of the selected object matters; it is also taken out of the auto-target list
	/// so the loop cannot select it again.
	/// </summary>
	private void ActionResourceDespawn(EventResourceDespawn res)
	{
		if (_uniqueObject != null && _uniqueObject.uniqueId == res.objectUniqueId)
		{
			SceneIsland.instance.playerAutoTarget.RemoveResource(selectObject);
			ClearSelectObject();
		}
	}

	private void ActionAnimalDespawn(EventAnimalDespawn res)
	{
		if (_uniqueObject != null && _uniqueObject.uniqueId == res.objectUniqueId)
		{
			SceneIsland.instance.playerAutoTarget.RemoveResource(selectObject);
			ClearSelectObject();
			CheckAll();
		}
	}

	private void ActionEqipItem(EventItemEqip arg)
	{
		CheckAll();
	}

	private void DropItemDestroyEventListener(EventDropItemDestroy arg)
	{
		if (dropboxController != null && arg.id == dropboxController.id)
		{
			ClearSelectObject();
			CheckAll();
		}
	}

	/// <summary>
	/// Any building spawn or despawn drops the selection, even an unrelated one, since the
	/// placement may have changed what is reachable.
	/// </summary>
	private void BuildingSpawnListener(EventBuildingSpawn arg)
	{
		ClearSelectObject();
		CheckAll();
	}

	private void BuildingDespawnListener(EventBuildingDespawn arg)
	{
		ClearSelectObject();
		CheckAll();
	}

	/// <summary>
	/// In build mode the tap goes to the build script. Otherwise a tap on the selected object
	/// performs its action, a tap on another reachable object selects it, and a tap on an
	/// unreachable one clears the selection. A ray that hits nothing changes nothing.
	/// </summary>
	public void OnPointerDown(PointerEventData eventData)
	{
		if (joystick.isBuild)
		{
			joystick.buildScript.OnPointerDown(eventData);
			return;
		}
		RaycastHit hitInfo = default(RaycastHit);
		if (Physics.Raycast(Camera.main.ScreenPointToRay(eventData.position), out hitInfo, float.PositiveInfinity))
		{
			if (InRange(hitInfo.transform))
			{
				if (selectObject != null && selectObject.Equals(hitInfo.transform))
				{
					BtnActionClick();
				}
				else
				{
					selectObject = hitInfo.transform;
					CheckAll();
				}
			}
			else
			{
				ClearSelectObject();
			}
		}
	}

	/// <summary>
	/// Tests run in a fixed order and the first match wins. Both PlayerChest and CraftPlace use the
	/// "House" tag, so an object with both components counts as a chest. If nothing matches, the
	/// selection is cleared.
	/// </summary>
	public bool CheckAll()
	{
		if (selectObject == null)
		{
			ClearSelectObject();
			return false;
		}
		if (CheckAnimal())
		{
			return true;
		}
		if (CheckResource())
		{
			return true;
		}
		if (CheckDropboxObject())
		{
			return true;
		}
		if (CheckSavePoint())
		{
			return true;
		}
		if (CheckPlayerChest())
		{
			return true;
		}
		if (CheckCraftPlace())
		{
			return true;
		}
		ClearSelectObject();
		return false;
	}

	private bool CheckResource()
	{
		if (!selectObject.CompareTag("Resources"))
		{
			return false;
		}
		// This is set before the template lookup, so it stays set when the lookup or the
		// weapon-type switch fails.
		_uniqueObject = selectObject.GetComponent<ResourceObject>();
		if (_uniqueObject == null)
		{
			return false;
		}
		_selectResource = ParseObjects.instance.resources.GetResource(_uniqueObject.typeId);
		if (_selectResource == null)
		{
			return false;
		}
		// Cleared because the resource branch of BtnActionClick only runs when dropboxController
		// is null.
		dropboxController = null;
		switch (_selectResource.type)
		{
		// Weapon types other than Hand, Pick and Axe are not gatherable here, so CheckAll goes on
		// to the remaining checks.
		default:
			return false;
		case WeaponType.Hand:
			checkResult = CheckResult.Resource;
			SetActionImage(spHand);
			break;
		case WeaponType.Pick:
			checkResult = CheckResult.Resource;
			SetActionImage(spKirk);
			break;
		case WeaponType.Axe:
			checkResult = CheckResult.Resource;
			SetActionImage(spAxe);
			break;
		}
		return true;
	}

	private bool CheckAnimal()
	{
		if (!selectObject.CompareTag("Animals"))
		{
			return false;
		}
		_uniqueObject = selectObject.GetComponent<AnimalObject>();
		if (_uniqueObject == null)
		{
			return false;
		}
		// The animal branch of BtnActionClick requires _selectResource to be null.
		_selectResource = null;
		checkResult = CheckResult.Animal;
		SetActionImage(spSwordAttack);
		return true;
	}

	private bool CheckDropboxObject()
	{
		if (!selectObject.CompareTag("DropboxController"))
		{
			return false;
		}
		dropboxController = selectObject.GetComponent<DropboxController>();
		if (dropboxController == null)
		{
			return false;
		}
		checkResult = CheckResult.DropboxObject;
		SetActionImage(spDropbox);
		return true;
	}

	private bool CheckSavePoint()
	{
		if (!selectObject.CompareTag("SavePoint"))
		{
			return false;
		}
		savePoint = selectObject.GetComponent<SavePoint>();
		if (savePoint == null)
		{
			return false;
		}
		checkResult = CheckResult.SavePoint;
		SetActionImage(spSavePoint);
		return true;
	}

	private bool CheckPlayerChest()
	{
		if (!selectObject.CompareTag("House"))
		{
			return false;
		}
		playerChest = selectObject.GetComponent<PlayerChest>();
		if (playerChest == null)
		{
			return false;
		}
		checkResult = CheckResult.PlayerChest;
		SetActionImage(spPlayerChest);
		return true;
	}

	private bool CheckCraftPlace()
	{
		if (!selectObject.CompareTag("House"))
		{
			return false;
		}
		craftPlace = selectObject.GetComponent<CraftPlace>();
		if (craftPlace == null)
		{
			return false;
		}
		checkResult = CheckResult.CraftPlace;
		SetActionImage(spCraftPlaceFire);
		return true;
	}

	public void BtnActionDown()
	{
		btnActionIsDown = true;
	}

	public void BtnActionUp()
	{
		btnActionIsDown = false;
	}

	public void BtnActionClick()
	{
		// Nothing happens while a cooldown runs, in build mode, while switching weapons, on the
		// MountUp tutorial step, or while the character is airborne (not grounded, not in or on
		// water).
		if (isBusy || joystick.isBuild || SceneIsland.instance.thirdPersonCharacter.isSwitchingWeapon || MyPlayer.instance.tutorial.DinoQuestTutorialStep == DinoQuestTutorialStep.MountUp || (!SceneIsland.instance.thirdPersonCharacter.isGrounded && !SceneIsland.instance.thirdPersonCharacter.inWater && !SceneIsland.instance.thirdPersonCharacter.onWater))
		{
			return;
		}
		if (checkResult == CheckResult.Animal && _selectResource == null && _uniqueObject != null)
		{
			ActionStartInit(EnumInteractionAction.ANIMAL_ATTACK, MyPlayer.instance.stats.GetStatValue(StatEnum.ATTACK_SPEED));
			UserControlPerson.instance.m_Character.AttackButtonClick();
			return;
		}
		if (checkResult == CheckResult.Resource && dropboxController == null && _selectResource != null && _uniqueObject != null)
		{
			// Hand resources are picked up at the collect speed. Other resources use the collect
			// speed only when MyPlayer allows the equipped weapon to gather them; otherwise they
			// are hit at the attack speed.
			switch (_selectResource.type)
			{
			case WeaponType.Hand:
				ActionStartInit(EnumInteractionAction.RESOURCE_TAKE, ParseObjects.instance.defaultValue.RESOURCE_COLLECT_SPEED);
				PlayerSound.PlayerResourcesTake();
				UserControlPerson.instance.m_Character.ActionButtonClick();
				break;
			default:
				if (MyPlayer.instance.CanGatherWithWeapon(_selectResource))
				{
					ActionStartInit(EnumInteractionAction.RESOURCE_ATTACK, ParseObjects.instance.defaultValue.RESOURCE_COLLECT_SPEED);
				}
				else
				{
					ActionStartInit(EnumInteractionAction.RESOURCE_ATTACK_OTHER, MyPlayer.instance.stats.GetStatValue(StatEnum.ATTACK_SPEED));
				}
				UserControlPerson.instance.m_Character.AttackButtonClick();
				break;
			}
			return;
		}
		// Dropbox, chest, save point and craft place act at once, with no cooldown or action type.
		// Anything else falls through to ActionEmpty.
		if (checkResult == CheckResult.DropboxObject && dropboxController != null)
		{
			DropBox dropBox = MyPlayer.instance.dropBox.Get(dropboxController.id);
			WorldEvents.LootOpenBox(dropBox);
		}
		else if (checkResult == CheckResult.PlayerChest && playerChest != null)
		{
			playerChest.Open();
		}
		else if (checkResult == CheckResult.SavePoint && savePoint != null)
		{
			WorldEvents.SaveBedPosition();
		}
		else if (checkResult == CheckResult.CraftPlace && craftPlace != null)
		{
			craftPlace.Open();
		}
		else
		{
			ActionEmpty();
		}
	}

	/// <summary>
	/// The same test as ClearSelectObject, so the action matches the sprite shown with nothing
	/// selected: a shot if a shooting weapon is equipped and able to attack, else a melee swing.
	/// </summary>
	private void ActionEmpty()
	{
		if (!MyPlayer.instance.items.ShootingWeaponIsEqiped() || !ShootController.instance.CanAttack())
		{
			ActionStartInit(EnumInteractionAction.ATTACK_FREE, ParseObjects.instance.defaultValue.RESOURCE_COLLECT_SPEED);
			UserControlPerson.instance.m_Character.AttackButtonClick();
		}
		else
		{
			ActionStartInit(EnumInteractionAction.SHOOT, MyPlayer.instance.GetShootingWeaponStat(StatEnum.ATTACK_SPEED));
			UserControlPerson.instance.m_Character.AttackDistanceButtonClick();
		}
	}

	/// <summary>
	/// Converts milliseconds to seconds, e.g. 800 becomes 0.8 s. It neither sets isBusy nor starts
	/// the timer; that waits for ActionStart.
	/// </summary>
	private void ActionStartInit(EnumInteractionAction actionType, float delayMsec)
	{
		MyPlayer.instance.actionType = actionType;
		delay = delayMsec / 1000f;
	}

	/// <summary>
	/// Sets isBusy, so BtnActionClick ignores presses until ActionEnd runs after delay seconds.
	/// Only the four melee kinds set the attack animation; RESOURCE_TAKE and SHOOT do not.
	/// </summary>
	public void ActionStart()
	{
		isBusy = true;
		EnumInteractionAction actionType = MyPlayer.instance.actionType;
		time = 0f;
		imgActionCD.fillAmount = 1f;
		Invoke("ActionEnd", delay);
		InvokeRepeating("UpdateActionCD", 0.1f, 0.1f);
		if (actionType == EnumInteractionAction.ANIMAL_ATTACK || actionType == EnumInteractionAction.RESOURCE_ATTACK || actionType == EnumInteractionAction.RESOURCE_ATTACK_OTHER || actionType == EnumInteractionAction.ATTACK_FREE)
		{
			UserControlPerson.instance.m_Character.SetInAttackAnim(true, delay);
		}
	}

	/// <summary>
	/// Applies the effect for gather and animal-attack types, then resets the type to NONE, so a
	/// second call before the next action does nothing. ATTACK_FREE and SHOOT have no effect here.
	/// </summary>
	public void ActionEvent()
	{
		switch (MyPlayer.instance.actionType)
		{
		case EnumInteractionAction.RESOURCE_ATTACK:
		case EnumInteractionAction.RESOURCE_ATTACK_OTHER:
		case EnumInteractionAction.RESOURCE_TAKE:
			ResourceGather();
			break;
		case EnumInteractionAction.ANIMAL_ATTACK:
			AttackAnimal();
			break;
		}
		MyPlayer.instance.actionType = EnumInteractionAction.NONE;
	}

	private void ActionEnd()
	{
		CancelInvoke("UpdateActionCD");
		isBusy = false;
		imgActionCD.fillAmount = 0f;
	}

	private void ResourceGather()
	{
		// The Unity null comparison also rejects a component whose object has been destroyed since
		// it was selected.
		if (!(_uniqueObject == null) && _selectResource != null)
		{
			switch (_selectResource.type)
			{
			// Only tool gathering plays a type-specific sound; hand pickups had their sound played
			// in BtnActionClick.
			case WeaponType.Axe:
			case WeaponType.Pick:
				PlayerSound.PlayerResourcesAction(_selectResource.type);
				break;
			}
			MyPlayer.instance.ResourceGather(_uniqueObject, _selectResource);
		}
	}

	private void AttackAnimal()
	{
		PlayerSound.PlayerAttackAnimal();
		MusicController.instance.SetMusicTypeBATTLE();
		MyPlayer.instance.PlayerAttackAnimals(_uniqueObject);
	}

	/// <summary>
	/// The button's Image is looked up on first use and then kept.
	/// </summary>
	private void SetActionImage(Sprite sp)
	{
		if (imgAction == null)
		{
			imgAction = btnAction.GetComponent<Image>();
		}
		if (imgAction != null)
		{
			imgAction.sprite = sp;
		}
	}

	/// <summary>
	/// Resets every cached target so no branch of BtnActionClick can act on stale data, then shows
	/// the bow or sword sprite by the same test as ActionEmpty.
	/// </summary>
	private void ClearSelectObject()
	{
		checkResult = CheckResult.None;
		selectObject = null;
		_selectResource = null;
		_uniqueObject = null;
		dropboxController = null;
		savePoint = null;
		playerChest = null;
		craftPlace = null;
		if (MyPlayer.instance.items.ShootingWeaponIsEqiped() && ShootController.instance.CanAttack())
		{
			SetActionImage(spBowShoot);
		}
		else
		{
			SetActionImage(spSword);
		}
	}

	/// <summary>
	/// Runs every 0.1 s and drops the selection once InRange fails, for example when the player
	/// walks away or an obstacle comes between.
	/// </summary>
	private void CheckDistanceRepeating()
	{
		if (selectObject != null && player != null && !InRange(selectObject))
		{
			ClearSelectObject();
		}
	}

	/// <summary>
	/// The ray starts 10 units above the player along player.up and aims at the target shifted mult
	/// units along the selected object's up. Its length is the shorter of the distance and the
	/// ATTACK_RANGE stat: at a distance of 14 with a range of 5, only 5 units are cast. Subtracting
	/// origin turns the end point into the direction.
	/// </summary>
	private RaycastHit[] RayToTarget(Transform targetObj, Transform selectTransform, int mult)
	{
		Vector3 origin = player.position + player.up * 10f;
		Vector3 toTarget = targetObj.position + selectTransform.transform.up * mult;
		float maxDistance = Mathf.Min(Vector3.Distance(origin, toTarget), MyPlayer.instance.stats.GetStatValue(StatEnum.ATTACK_RANGE));
		toTarget -= origin;
		Debug.DrawRay(origin, toTarget, Color.red);
		int mask = LayerMask.GetMask("Terrain", "NPC", "Buildings", "Resources", "StaticBig", "StaticSmall", "Default");
		Ray ray = new Ray(origin, toTarget);
		return Physics.RaycastAll(ray, maxDistance, mask);
	}

	private bool InRange(Transform selectTransform)
	{
		if (selectTransform == null || player == null)
		{
			return false;
		}
		// A child named "TargetObject", if present, is the aim point; otherwise the object's own
		// position is used.
		Transform target = selectTransform.Find("TargetObject");
		if (target == null)
		{
			target = selectTransform;
		}
		RaycastHit[] hitsAtTarget = RayToTarget(target, selectTransform, 0);
		RaycastHit[] hitsAboveTarget = RayToTarget(target, selectTransform, 10);
		// At least one of the two rays must hit a collider with the selected object's tag. Any
		// object sharing that tag counts, not only the selected one.
		if (!hitsAtTarget.AsEnumerable().Where(q => q.collider.CompareTag(selectTransform.tag)).Any() && !hitsAboveTarget.AsEnumerable().Where(q => q.collider.CompareTag(selectTransform.tag)).Any())
		{
			return false;
		}
		// Only the upper ray is checked for obstruction: any hit that is neither the player nor
		// the selected tag, such as terrain or a building, makes the object unreachable.
		for (int i = 0; i < hitsAboveTarget.Length; i++)
		{
			RaycastHit raycastHit = hitsAboveTarget[i];
			if (!raycastHit.collider.CompareTag("Player") && !raycastHit.collider.CompareTag(selectTransform.tag))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Fill falls linearly from 1 to 0 over the cooldown; with delay 0.5 it reads 0.8 after one
	/// tick and 0.6 after two.
	/// </summary>
	private void UpdateActionCD()
	{
		time += 0.1f;
		imgActionCD.fillAmount = 1f - time / delay;
	}

	private void AutoTargetRepeating()
	{
		// While the action button is held, this presses it every 0.1 s; isBusy limits the presses
		// to one per cooldown.
		if (btnActionIsDown)
		{
			BtnActionClick();
		}
		if (!MyGameManager.autoTarget)
		{
			return;
		}
		Transform target = null;
		// With something already selected, auto-target only switches to the first in-range entry
		// tagged "Animals"; otherwise the selection is kept. With nothing selected it takes
		// whatever GetResource returns.
		if (selectObject != null || (_uniqueObject != null && _selectResource != null))
		{
			List<Transform> list = new List<Transform>();
			foreach (Transform resource in SceneIsland.instance.playerAutoTarget.Resources)
			{
				if (InRange(resource))
				{
					list.Add(resource);
				}
			}
			if (list.Count <= 0)
			{
				return;
			}
			foreach (Transform item in list)
			{
				if (item.CompareTag("Animals"))
				{
					target = item;
					break;
				}
			}
		}
		else
		{
			target = SceneIsland.instance.playerAutoTarget.GetResource();
		}
		if (target != null)
		{
			selectObject = target;
			CheckAll();
		}
	}

	public void OnWaterEnter()
	{
		foreach (GameObject swimmingObject in SwimmingActive)
		{
			swimmingObject.SetActive(true);
		}
		foreach (GameObject groundObject in GroundAvtive)
		{
			groundObject.SetActive(false);
		}
	}

	public void OnGroundEnter()
	{
		foreach (GameObject swimmingObject in SwimmingActive)
		{
			swimmingObject.SetActive(false);
		}
		foreach (GameObject groundObject in GroundAvtive)
		{
			groundObject.SetActive(true);
		}
	}

	/// <summary>
	/// First() throws if SwimmingActive is empty. While swimming on the surface this button stops
	/// reacting and turns fully transparent; UnderWaterSwimming restores it.
	/// </summary>
	public void OnWaterSwimming()
	{
		SwimmingActive.First().GetComponent<EventTrigger>().enabled = false;
		SwimmingActive.First().GetComponent<Image>().color = Color.clear;
	}

	public void UnderWaterSwimming()
	{
		SwimmingActive.First().GetComponent<EventTrigger>().enabled = true;
		SwimmingActive.First().GetComponent<Image>().color = Color.white;
	}

	/// <summary>
	/// The axis exists only while the component is enabled; the move buttons below need it
	/// registered.
	/// </summary>
	private void CreateVirtualAxes()
	{
		m_swimmingVirtualAxis = new CrossPlatformInputManager.VirtualAxis(SWIMMING_AXIS_NAME);
		CrossPlatformInputManager.RegisterVirtualAxis(m_swimmingVirtualAxis);
	}

	private void DestroyVirtualAxes()
	{
		CrossPlatformInputManager.UnRegisterVirtualAxis(SWIMMING_AXIS_NAME);
		m_swimmingVirtualAxis.Remove();
	}

	/// <summary>
	/// The swim buttons set the axis to 1 (up), -1 (down) or 0 (released).
	/// </summary>
	public void BtnMoveUpPointerDown()
	{
		m_swimmingVirtualAxis.Update(1f);
		CrossPlatformInputManager.SetAxis(SWIMMING_AXIS_NAME, m_swimmingVirtualAxis.GetValue);
	}

	public void BtnMoveDownPointerDown()
	{
		m_swimmingVirtualAxis.Update(-1f);
		CrossPlatformInputManager.SetAxis(SWIMMING_AXIS_NAME, m_swimmingVirtualAxis.GetValue);
	}

	public void BtnMovePointerUp()
	{
		m_swimmingVirtualAxis.Update(0f);
		CrossPlatformInputManager.SetAxis(SWIMMING_AXIS_NAME, m_swimmingVirtualAxis.GetValue);
	}

	/// <summary>
	/// Losing focus can swallow the pointer-up, so the held flag is cleared to stop the repeating
	/// presses.
	/// </summary>
	private void OnApplicationFocus(bool focusStatus)
	{
		if (!focusStatus)
		{
			btnActionIsDown = false;
		}
	}
}
