/*
 * Empty MonoBehaviour that declares no fields or behaviour of its own.
 */
using UnityEngine;
using Legacy = UnityEngine;


namespace BelnoFen.Game.Utility.WorldCell
{
    public class WorldToCellGroupe : MonoBehaviour
    {
    }
}
