/*
 * Drives a bow shot across two animator events: ShootStart takes a projectile from the pool for
 * the equipped quiver item and shows the matching arrow on the player model, and ShootEvent
 * launches it, consumes one arrow and records the spend. The isShoot flag and the cached bullet
 * are the state shared between the two calls, so ShootEvent does nothing unless a ShootStart has
 * succeeded since the last shot. CanAttack is a separate ammo check that needs no prior call.
 */
using UnityEngine;

using Survival.Obritra;

public class ShootController : MonoBehaviour
{
    private static ShootController _instance;
    /// <summary>
    /// Finds the scene's ShootController on first access and caches it; later accesses reuse the
    /// cached reference.
    /// </summary>
    public static ShootController instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(ShootController)) as ShootController;
            }
            return _instance;
        }
    }   
    public Transform arrowPointF;
    public Transform arrowPointT;
    public Transform[] arrowsF;
    public Transform[] arrowsT;

    private GameObject bulletObj;
    private Bullet bulletCmp;

    /// <summary>
    /// Picks the arrow model whose object name equals the equipped quiver item's name; returns null
    /// when none matches.
    /// </summary>
    private Transform arrowPlayer
    {
        get
        {
            PlayerItemsTemplate quiver = MyPlayer.instance.items.GetItemInSlot(EquipedSlot.Quiver);
            foreach (var arrow in arrowsT)
            {
                if (arrow.name.CompareTo(quiver.itemInfo.itemName) == 0)
                {
                    return arrow;
                }
            }
            return null;
        }
    }
    private Transform arrowPoint
    {
        get
        {
            return arrowPointT;
        }
    }

    /// <summary>
    /// Set by a successful ShootStart and cleared by ShootEvent, so each started shot fires at most
    /// once.
    /// </summary>
    public bool isShoot = false;
        
    /// <summary>
    /// Can player use resource
    /// </summary>
    /// <returns></returns>
    public bool CanAttack()
    {
        // if not gun
        if (!MyPlayer.instance.items.ShootingWeaponIsEqiped()) return true;
        // if quiver
        PlayerItemsTemplate quiver = MyPlayer.instance.items.GetItemInSlot(EquipedSlot.Quiver);
        if (quiver == null) return false;
        // if not empty
        int count = MyPlayer.instance.items.GetItemCountByTemplateId(quiver.itemInfo.itemId);
        return (count > 0);
    }

    /// <summary>
    /// Animator event
    /// </summary>
    public void ShootStart()
    {
        if (isShoot) { return; }

        if (!MyPlayer.instance.items.ShootingWeaponIsEqiped())
        {
        	return;
        }

        PlayerItemsTemplate quiver = MyPlayer.instance.items.GetItemInSlot(EquipedSlot.Quiver);
        if (quiver == null)
        {
            return;
        }
        // The pool lookup is by the quiver item's name; a missing pooled object or a missing
        // Bullet component ends the call without setting isShoot.
        bulletObj = PullObjects.Get(quiver.itemInfo.itemName);

        if (bulletObj == null)
        {
            return;
        }
        bulletCmp = bulletObj.GetComponent<Bullet>();
        if (bulletCmp == null)
        {
            return;
        }
        isShoot = true;
        arrowPlayer.gameObject.SetActive(true);
    }

    public void ShootEvent()
    {
        if(!isShoot)
        {
        	return;
        } 
        PlayerSound.PlayerAttackBow();
        MyPlayer.instance.statistic.AddShoot();

        PlayerItemsTemplate quiver = MyPlayer.instance.items.GetItemInSlot(EquipedSlot.Quiver);
        // The name is captured before the arrow is deleted, so the projectile and the restock
        // lookup below still have it.
        string oldArrowName = quiver.itemInfo.itemName;

        isShoot = false;

        arrowPlayer.gameObject.SetActive(false);
        bulletCmp.StartMove(arrowPoint, oldArrowName);

        MyPlayer.instance.UpdateDurabilityShoot();
        MyPlayer.instance.DeleteItem(quiver.itemInfo.itemName, 1);

        AtomicActionChecker.AddAction( new AtomicSpend()
        {
            Position = new Coordinate()
            {
                X = SceneIsland.instance.player.position.x,
                Z = SceneIsland.instance.player.position.z
            },
            Time = MyNetworkTime.Instance.GetTimeUTC(),
            What = new ActionEntityWhatItem()
            {
                Name = quiver.itemInfo.itemName,
                Subtype = quiver.itemInfo.type,
                Amount = 1
            }
        });

        // When the equipped entry reports a count of 1, looks up another item with the same name
        // and equips it if one is found, refilling the quiver slot.
        if (quiver.itemCount == 1)
        {
            quiver = MyPlayer.instance.items.GetItemWithName(oldArrowName);
            if (quiver != null)
                MyPlayer.instance.EquipItem(quiver, true);
        }
    }
}
