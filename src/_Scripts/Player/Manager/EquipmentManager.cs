/*
 * Turns equip and unequip events into model changes on the player's character, with each item's
 * isEquipped flag choosing to show its itemName or clear the slot with an empty name. Armour,
 * head, quiver and leg items are applied at once by the matching slot handler. Arm items are
 * parked in equipedItem or unequipedItem by SetItemForEqip, which starts a Take on the character.
 * SwitchWeaponEvent then applies the pending model change, and each SwitchWeaponEnd clears one
 * pending item and starts the next Take.
 */
using UnityEngine;

public class EquipmentManager : MonoBehaviour
{

    public EquipmentController controller;
    public ThirdPersonCharacter character;

    /// <summary>
    /// Arm item waiting to be shown; SetItemForEqip puts an item here only when its isEquipped is
    /// true.
    /// </summary>
    PlayerItemsTemplate equipedItem;
    /// <summary>
    /// Arm item waiting to be removed; SwitchWeaponEnd clears this before equipedItem, so removal
    /// runs first.
    /// </summary>
    PlayerItemsTemplate unequipedItem;

    /// <summary>
    /// Listeners added here are removed in OnDestroy, so the shared Events instance stops calling a
    /// destroyed manager.
    /// </summary>
    private void Awake()
    {
        Events.instance.AddListener<EventItemEqip>(ActionEqipItem);
        Events.instance.AddListener<EventItemEqipNoAniamtion>(ActionEqipItemNoAnimation);
    }

    private void OnDestroy()
    {
        Events.instance.RemoveListener<EventItemEqip>(ActionEqipItem);
        Events.instance.RemoveListener<EventItemEqipNoAniamtion>(ActionEqipItemNoAnimation);
    }

    // MARK: - Actions

    void ActionEqipItem(EventItemEqip arg)
    {
        EqipItem(arg.item);
    }

    void ActionEqipItemNoAnimation(EventItemEqipNoAniamtion arg)
    {
        EquipWeaponNoAnimation(arg.item);
    }

    /// <summary>
    /// If both items are pending and share a take slot, the removal is dropped and only the new
    /// item's model is set. If their take slots differ, the removal is applied now and the new item
    /// waits for the next Take. A lone pending item is applied whichever it is.
    /// </summary>
    public void SwitchWeaponEvent()
    {
        if (unequipedItem != null && equipedItem != null) {
            if (ThirdPersonCharacter.GetTakeSlot (unequipedItem) == ThirdPersonCharacter.GetTakeSlot (equipedItem)) {
                unequipedItem = null;
                SwitchWeaponEqipItem (equipedItem);
            } else {
                SwitchWeaponEqipItem (unequipedItem);
            }
        }
        else if (unequipedItem == null && equipedItem != null) {
            SwitchWeaponEqipItem (equipedItem);
        } 
        if( unequipedItem != null && equipedItem == null) {
            SwitchWeaponEqipItem (unequipedItem);
        }
    }

    public void SwitchWeaponEqipItem (PlayerItemsTemplate curItem)
    {
        string newItemName = (curItem.isEquipped) ? curItem.itemInfo.itemName : string.Empty;

        switch (curItem.itemInfo.slot)
        {
            case EquipedSlot.RightArm:
                controller.SetRightHand(newItemName);
                break;
            case EquipedSlot.LeftArm:
                controller.SetLeftHand(newItemName);
                break;
            case EquipedSlot.BothArm:
                controller.SetBothHand(newItemName);
                break;
        }
            
        if (curItem.isEquipped) {
            PlayerSound.EquipItem(curItem.itemInfo.type);
        }
        // Movement and weapon type are refreshed after the hand changes, so they match the new
        // hand contents.
        UserControlPerson.instance.m_Character.SwitchMovementType();
        UserControlPerson.instance.m_Character.SwitchWeaponType();
    }

    /// <summary>
    /// Sets the arm slot directly, unlike SwitchWeaponEqipItem: it plays no sound, leaves the
    /// pending items alone and refreshes nothing on the character.
    /// </summary>
    public void EquipWeaponNoAnimation (PlayerItemsTemplate curItem)
    {
        string newItemName = (curItem.isEquipped) ? curItem.itemInfo.itemName : string.Empty;

        switch (curItem.itemInfo.slot)
        {
            case EquipedSlot.RightArm:
                controller.SetSlot(controller.RightArm, newItemName );
                break;
            case EquipedSlot.LeftArm:
                controller.SetSlot(controller.LeftArm, newItemName);
                break;
            case EquipedSlot.BothArm:
                controller.SetSlot(controller.BothArm, newItemName);
                break;
        }
    }

    /// <summary>
    /// Runs once per finished switch. Example: removing a sword with a bow pending, the first call
    /// clears the sword and calls Take(bow); the second call clears the bow and passes null to
    /// Take.
    /// </summary>
    public void SwitchWeaponEnd ()
    {
        character.isSwitchingWeapon = false;

        if (unequipedItem != null) {
            unequipedItem = null;
        } else if (equipedItem != null) {
            equipedItem = null;
        }
            
        UserControlPerson.instance.m_Character.Take (equipedItem);
    }

    // MARK: - Private methods

    void EqipItem(PlayerItemsTemplate item)
    {
        // Handlers are tried in order and stop at the first whose slot matches; a slot none of
        // them covers only writes a log line.
        if (!EqipRightArm(item) &&
            !EqipLeftArm(item) &&
            !EqipBothArm(item) &&
            !EqipQuiver(item) &&
            !EqipHead(item) &&
            !EqipHead2(item) &&
            !EqipBody(item) &&
            !EqipHightLeg(item) &&
            !EqipBottomLeg(item))
        {
            Debug.Log("Not eqip " + item.itemInfo.itemName + " to " + item.itemInfo.slot);
        }
    }

    bool EqipRightArm(PlayerItemsTemplate item)
    {
        
        if (item.itemInfo.slot != EquipedSlot.RightArm) {
            return false;
        }
        SetItemForEqip (item);
        return true;
    }

    bool EqipLeftArm(PlayerItemsTemplate item)
    {
        if (item.itemInfo.slot != EquipedSlot.LeftArm) {
            return false;
        }
        SetItemForEqip (item);
        return true;
    }

    bool EqipBothArm(PlayerItemsTemplate item)
    {
        if (item.itemInfo.slot != EquipedSlot.BothArm) {
            return false;
        }
        SetItemForEqip (item);
        // Two-handed items also refresh the aim circle.
        WorldEvents.UpdateAimCircle ();
        return true;
    }

    /// <summary>
    /// A second item for the same pending role first flushes the earlier one through
    /// SwitchWeaponEqipItem, with isSwitchingWeapon reset. A new Take starts only while
    /// isSwitchingWeapon is false, which includes right after such a flush. Otherwise the item
    /// waits in its field for SwitchWeaponEvent and SwitchWeaponEnd.
    /// </summary>
    void SetItemForEqip (PlayerItemsTemplate item)
    {
        if (!item.isEquipped) {
            if (unequipedItem != null) {
                character.isSwitchingWeapon = false;
                SwitchWeaponEqipItem (unequipedItem);
            }
            unequipedItem = item;
        } else {
            if (equipedItem != null) {
                character.isSwitchingWeapon = false;
                SwitchWeaponEqipItem (equipedItem);
            }
            equipedItem = item;
        }

        if (!character.isSwitchingWeapon) {
            character.isSwitchingWeapon = true;
            UserControlPerson.instance.m_Character.Take(item);
        }
    }

    bool EqipQuiver(PlayerItemsTemplate item)
    {
        if (item.itemInfo.slot != EquipedSlot.Quiver) {
            return false;
        }

        controller.SetQuiver((item.isEquipped) ? item.itemInfo.itemName : string.Empty);

        if (item.isEquipped) {
            PlayerSound.EquipItem(item.itemInfo.type);
        }

        // The aim circle is refreshed on both equipping and removing a quiver.
        WorldEvents.UpdateAimCircle();
        return true;
    }

    bool EqipHead(PlayerItemsTemplate item)
    {
        if (item.itemInfo.slot != EquipedSlot.Head) {
            return false;
        }

        // A Head2 item hides the Head model, so the head is only redrawn while the Head2 slot is
        // empty; the equip sound plays either way.
        if (MyPlayer.instance.items.GetItemInSlot(EquipedSlot.Head2) == null)
        {
            controller.SetHead((item.isEquipped) ? item.itemInfo.itemName : string.Empty);
        }

        if (item.isEquipped) {
            PlayerSound.EquipItem(item.itemInfo.type);
        }

        return true;
    }

    bool EqipHead2(PlayerItemsTemplate item)
    {
        if (item.itemInfo.slot != EquipedSlot.Head2)
        {
            return false;
        }

        // Equipping draws the Head2 model. Removing it redraws the head from the Head slot item,
        // or clears the head when that slot is empty.
        if (item.isEquipped)
        {
            controller.SetHead2(item.itemInfo.itemName);
        }
        else
        {
            var checkHead = MyPlayer.instance.items.GetItemInSlot(EquipedSlot.Head);
            controller.SetHead((checkHead != null) ? checkHead.itemInfo.itemName : string.Empty);
        }

        if (item.isEquipped)
        {
            PlayerSound.EquipItem(item.itemInfo.type);
        }
        return true;
    }

    bool EqipBody(PlayerItemsTemplate item)
    {
        if (item.itemInfo.slot != EquipedSlot.Body) {
            return false;
        }

        controller.SetTorso((item.isEquipped) ? item.itemInfo.itemName : string.Empty);

        if (item.isEquipped) {
            PlayerSound.EquipItem(item.itemInfo.type);
        }

        return true;
    }

    bool EqipHightLeg(PlayerItemsTemplate item)
    {
        if (item.itemInfo.slot != EquipedSlot.HightLeg) {
            return false;
        }

        controller.SetLegs((item.isEquipped) ? item.itemInfo.itemName : string.Empty);

        if (item.isEquipped) {
            PlayerSound.EquipItem(item.itemInfo.type);
        }

        return true;
    }


    bool EqipBottomLeg(PlayerItemsTemplate item)
    {
        if (item.itemInfo.slot != EquipedSlot.BottomLeg) {
            return false;
        }

        controller.SetFoots((item.isEquipped) ? item.itemInfo.itemName : string.Empty);

        if (item.isEquipped) {
            PlayerSound.EquipItem(item.itemInfo.type);
        }

        return true;
    }


}
