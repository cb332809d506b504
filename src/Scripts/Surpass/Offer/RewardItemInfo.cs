using UnityEngine;

namespace Survival.Interface.Game.Offer
{
    // The offer scene's reward info box; the scene holds it, no code calls it.
    public class RewardItemInfo : MonoBehaviour
    {
    }
}
