/*
 * Gives the game one static entry point per event: each method builds its event from the arguments
 * and hands it to Events.instance.Raise. Raise looks listeners up by the event's exact runtime
 * type, so a method reaches only handlers added for that very class, not ones added for GameEvent
 * or for another event. The handlers run synchronously on the calling thread, over a copy of the
 * list, before the method returns, and a raise with no listener does nothing. Arguments pass
 * through unchecked, so a null item, template or list reaches the listeners as null.
 */
using System.Collections.Generic;
using Survival.Building;

// One method per game event: each builds the event and raises it through Events.instance.
public static class WorldEvents
{
	public static void AttackObject(string name, float curValue, float maxValue)
	{
		Events.instance.Raise(new EventAttackObject(name, curValue, maxValue));
	}

	public static void AttackUniqueObject(UniqueObject u_obj)
	{
		Events.instance.Raise(new EventAttackUniqueObject(u_obj));
	}

	/// <summary>
	/// BigSystemMsg and SystemMsg raise different types, so each reaches only its own listeners.
	/// </summary>
	public static void BigSystemMsg(string msg)
	{
		Events.instance.Raise(new EventBigSystemMsg(msg));
	}

	public static void BuildingDespawn(int id)
	{
		Events.instance.Raise(new EventBuildingDespawn(id));
	}

	public static void BuildingSpawn(BuildingTemplate building)
	{
		Events.instance.Raise(new EventBuildingSpawn(building));
	}

	public static void BuyItemEnd()
	{
		Events.instance.Raise(new EventBuyItemEnd());
	}

	/// <summary>
	/// SpawnDropBoxController reads box.pos and box.id in its handler, so a null box would throw
	/// there, inside this call.
	/// </summary>
	public static void DropItem(DropBox box)
	{
		Events.instance.Raise(new EventDropItem(box));
	}

	public static void EventClaimQuest()
	{
		Events.instance.Raise(new EventClaimQuest());
	}

	public static void EventCompleteQuest()
	{
		Events.instance.Raise(new EventCompleteQuest());
	}

	public static void EventOfferBuy()
	{
		Events.instance.Raise(new EventOfferBuy());
	}

	public static void EventStartLoading()
	{
		Events.instance.Raise(new EventStartLoading());
	}

	public static void ItemDelete(PlayerItemsTemplate item)
	{
		Events.instance.Raise(new EventItemDelete(item));
	}

	public static void ItemEqip(PlayerItemsTemplate item)
	{
		Events.instance.Raise(new EventItemEqip(item));
	}

	/// <summary>
	/// Raises EventItemEqipNoAniamtion, a separate type, so listeners of ItemEqip do not hear it
	/// and must subscribe to it on their own.
	/// </summary>
	public static void ItemEqipNoAnimation(PlayerItemsTemplate item)
	{
		Events.instance.Raise(new EventItemEqipNoAniamtion(item));
	}

	/// <summary>
	/// delta goes out as given; nothing here checks its sign or the item's count.
	/// </summary>
	public static void ItemUpdateCount(PlayerItemsTemplate item, int delta)
	{
		Events.instance.Raise(new EventItemUpdateCount(item, delta));
	}

	public static void ItemUpdateDurability(PlayerItemsTemplate item)
	{
		Events.instance.Raise(new EventItemUpdateDurability(item));
	}

	public static void LootClose()
	{
		Events.instance.Raise(new EventLootClose());
	}

	public static void LootOpenBox(DropBox box)
	{
		Events.instance.Raise(new EventLootOpenBox(box));
	}

	public static void NewSkill(SkillsEnum skill)
	{
		Events.instance.Raise(new EventNewSkill(skill));
	}

	public static void PetAttacked(UniqueObject u_obj)
	{
		Events.instance.Raise(new EventPetAttacked(u_obj));
	}

	public static void PlayerAttacked(UniqueObject u_obj)
	{
		Events.instance.Raise(new EventPlayerAttacked(u_obj));
	}

	public static void PlayerChestOpen(int id)
	{
		Events.instance.Raise(new EventPlayerChestOpen(id));
	}

	public static void PlayerDie()
	{
		Events.instance.Raise(new EventPlayerDie());
	}

	/// <summary>
	/// Listeners get this same list, not a copy, so a change made by one handler is seen by those
	/// after it.
	/// </summary>
	public static void PlayerDropItem(List<SavePlayerItems> items)
	{
		Events.instance.Raise(new EventPlayerDropItem(items));
	}

	public static void PlayerRotate(bool isRotate)
	{
		Events.instance.Raise(new EventPlayerRotate(isRotate));
	}

	public static void PlayerTP()
	{
		Events.instance.Raise(new EventPlayerTeleport());
	}

	public static void SaveBedPosition()
	{
		Events.instance.Raise(new EventSaveBedPosition());
	}

	public static void SaveToDiskError()
	{
		Events.instance.Raise(new EventSaveToDiskError());
	}

	/// <summary>
	/// The value is passed on with no range check here.
	/// </summary>
	public static void SetCameraSesitivity(int sesitivity)
	{
		Events.instance.Raise(new EventCameraSesitivity(sesitivity));
	}

	public static void ShowRateUs()
	{
		Events.instance.Raise(new EventShowRateUs());
	}

	public static void SystemMsg(string msg)
	{
		Events.instance.Raise(new EventSystemMsg(msg));
	}

	public static void TameNewPet()
	{
		Events.instance.Raise(new EventTameNewPet());
	}

	public static void TamePetDie(NPCTemplate template)
	{
		Events.instance.Raise(new EventTamePetDie(template));
	}

	public static void TamePetResurrect(NPCTemplate template)
	{
		Events.instance.Raise(new EventTamePetResurrect(template));
	}

	public static void TamePetUpdateHP()
	{
		Events.instance.Raise(new EventTamePetUpdateHP());
	}

	public static void TargetFind()
	{
		Events.instance.Raise(new EventTargetFind());
	}

	public static void TutorialNextStep()
	{
		Events.instance.Raise(new EventTutorialNextStep());
	}

	public static void UIIsLoaded()
	{
		Events.instance.Raise(new EventUILoaded());
	}

	public static void UpdateAimCircle()
	{
		Events.instance.Raise(new EventUpdateAimCircle());
	}

	public static void UpdateFood()
	{
		Events.instance.Raise(new EventUpdateFood());
	}

	public static void UpdateHP()
	{
		Events.instance.Raise(new EventUpdateHP());
	}

	public static void UpdateOxygen()
	{
		Events.instance.Raise(new EventUpdateOxygen());
	}

	public static void UpdateSpeedBtn()
	{
		Events.instance.Raise(new EventUpdateSpeedBtn());
	}

	/// <summary>
	/// listObj, type and isLoad travel together unchanged; this method neither filters nor copies
	/// the list.
	/// </summary>
	public static void UpdateWorldCell(List<UniqueObject> listObj, UniqueObjectType type, bool isLoad)
	{
		Events.instance.Raise(new EventUpdateWorldCell(listObj, type, isLoad));
	}

	public static void VideoNotLoad()
	{
		Events.instance.Raise(new EventVideoNotLoad());
	}
}
