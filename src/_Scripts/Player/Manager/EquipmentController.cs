/*
 * Shows what the player wears as models parented to socket transforms, one socket per body place.
 * Every setter goes through SetSlot, which returns each child model not named after the wanted
 * item to PullObjects. When a name is given and the socket is then empty, it takes a model of that
 * name from PullObjects and seats it on the socket. The two static calls leave this component to
 * MyPlayer.
 */
using UnityEngine;

// The models the player wears: each slot is a socket holding the pooled model named after the item (none for "").
public class EquipmentController : MonoBehaviour
{
    public Transform RightArm;
    public Transform LeftArm;
    public Transform BothArm;
    public Transform Quiver;
    public Transform Head;
    public Transform Head2;
    public Transform Torso;
    public Transform Legs;
    public Transform Foots;

    // the hand items equipped again, with their take animation (after swimming)
    public static void ReEquipWeapons()
    {
        MyPlayer.instance.ReEquipWeapons();
    }

    public static void ReEquipWeaponsNoAnimation()
    {
        MyPlayer.instance.ReEquipWeaponsNoAnimation();
    }

    // hides the hand models, the items stay equipped
    public void ClearWeapons()
    {
        SetSlot(RightArm, string.Empty);
        SetSlot(LeftArm, string.Empty);
        SetSlot(BothArm, string.Empty);
    }

    public void SetRightHand(string itemName)
    {
        SetSlot(RightArm, itemName);
    }

    public void SetLeftHand(string itemName)
    {
        SetSlot(LeftArm, itemName);
    }

    public void SetBothHand(string itemName)
    {
        SetSlot(BothArm, itemName);
    }

    public void SetQuiver(string itemName)
    {
        SetSlot(Quiver, itemName);
    }

    public void SetHead(string itemName)
    {
        SetSlot(Head, itemName);
    }

    public void SetHead2(string itemName)
    {
        SetSlot(Head2, itemName);
    }

    public void SetTorso(string itemName)
    {
        SetSlot(Torso, itemName);
    }

    public void SetLegs(string itemName)
    {
        SetSlot(Legs, itemName);
    }

    public void SetFoots(string itemName)
    {
        SetSlot(Foots, itemName);
    }

    public void SetSlot(Transform slot, string itemName)
    {
        // Goes from the last child down, so a child taken off the slot does not shift the indices
        // of the children still to visit.
        for (int i = slot.childCount - 1; i >= 0; i--)
        {
            GameObject model = slot.GetChild(i).gameObject;
            if (model.name != itemName)
            {
                PullObjects.Return(model);
            }
        }

        // A model already named after the item stays. With "Axe" worn, SetRightHand("Axe") keeps
        // that child, childCount stays 1 and nothing is taken from the pool. SetRightHand("")
        // returns every child and stops here.
        if (string.IsNullOrEmpty(itemName) || slot.childCount > 0)
        {
            return;
        }

        GameObject itemModel = PullObjects.Get(itemName);
        // The pool has no model by that name: the slot stays empty and no error is raised.
        if (itemModel == null)
        {
            return;
        }
        // Zero local position and identity rotation put the model exactly on the socket's pivot,
        // whatever pose it had in the pool.
        itemModel.transform.parent = slot;
        itemModel.transform.localPosition = Vector3.zero;
        itemModel.transform.localRotation = Quaternion.identity;
        itemModel.SetActive(true);
    }
}
