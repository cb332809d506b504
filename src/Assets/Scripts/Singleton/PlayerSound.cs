/*
 * Static wrappers let any code play a player sound without holding a reference. Each wrapper goes
 * through the lazily found instance and then Play. A missing instance, a null sound or an empty
 * clip list ends silently. Typed sounds pass the enum's int value as the clip index, so the clip
 * order must follow the enum order.
 */
using UnityEngine;

// Sounds of the player: items, fights, gathering, pet. The sounds that depend on a type keep one clip per type value.
public class PlayerSound : MonoBehaviour
{
    private static PlayerSound _instance;

    public static PlayerSound instance
    {
        get
        {
            if (_instance == null)
            {
                // The instance is found by a scene search on first use and cached. If none exists,
                // the search runs again on every call.
                _instance = FindObjectOfType<PlayerSound>();
            }
            return _instance;
        }
    }

    public MySound sndSwimDown;
    public MySound sndBreakItem;
    public MySound sndBuyItem;
    public MySound sndCraftItem;
    public MySound sndDeleteItems;
    public MySound sndDropItems;
    public MySound sndTakeItem;
    public MySound sndEatItem;
    public MySound sndEatingDino;
    public MySound sndGetDamage;
    public MySound sndPlayerDeath;
    public MySound sndSetBuilding;
    public MySound sndPlayerAttack;
    public MySound sndPlayerAttackBow;
    public MySound sndPlayerAttackAnimal;
    public MySound sndResourcesTake;
    // one clip per WeaponType
    public MySound sndResourcesAction;
    // one clip per WeaponType
    public MySound sndEquipItem;
    // one clip per PlayerPetType
    public MySound sndSwitchPetType;

    public static void Breakitem() => Play(instance?.sndBreakItem);
    public static void BuyItem() => Play(instance?.sndBuyItem);
    public static void CraftItem() => Play(instance?.sndCraftItem);
    public static void DeleteItems() => Play(instance?.sndDeleteItems);
    public static void DropItems() => Play(instance?.sndDropItems);
    public static void TakeItem() => Play(instance?.sndTakeItem);
    public static void EatItem() => Play(instance?.sndEatItem);
    public static void EatingDino() => Play(instance?.sndEatingDino);
    public static void GetDamage() => Play(instance?.sndGetDamage);
    public static void PlayerDeath() => Play(instance?.sndPlayerDeath);
    public static void SetBuilding() => Play(instance?.sndSetBuilding);
    public static void PlayerAttack() => Play(instance?.sndPlayerAttack);
    public static void PlayerAttackBow() => Play(instance?.sndPlayerAttackBow);
    public static void PlayerAttackAnimal() => Play(instance?.sndPlayerAttackAnimal);
    public static void PlayerResourcesTake() => Play(instance?.sndResourcesTake);
    /// <summary>
    /// The cast makes the enum value the clip index; for example, a WeaponType with value 2 plays
    /// clip 2.
    /// </summary>
    public static void PlayerResourcesAction(WeaponType type) => Play(instance?.sndResourcesAction, (int)type);
    public static void EquipItem(WeaponType type) => Play(instance?.sndEquipItem, (int)type);
    public static void SwitchPlayerPetType(PlayerPetType type) => Play(instance?.sndSwitchPetType, (int)type);

    // a scene without the player's sounds, or a sound without clips, stays silent
    private static void Play(MySound sound, int index = -1)
    {
        // Both play and playArray are skipped when multipleSounds is empty.
        if (sound == null || sound.multipleSounds == null || sound.multipleSounds.Count == 0)
        {
            return;
        }
        // The untyped wrappers leave index at -1, which selects play().
        if (index < 0)
        {
            sound.play();
        }
        else
        {
            sound.playArray(index);
        }
    }
}
