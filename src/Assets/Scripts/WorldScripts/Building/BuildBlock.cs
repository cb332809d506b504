/*
 * Component of a placed building block: its ids and build type, and its world position.
 */
using UnityEngine;

namespace Survival.Building
{
    public class BuildBlock : MonoBehaviour
    {
        public int uniqueId;
        public int typeId;
        public int buildType;

        public Vector3 GetPosition()
        {
            return transform.position;
        }
    }
}
