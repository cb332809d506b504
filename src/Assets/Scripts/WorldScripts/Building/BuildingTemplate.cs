/*
 * Serializable record of one placed building: ids, position, heading and current hit points.
 */
using System;

namespace Survival.Building
{
    [Serializable]
    public class BuildingTemplate
    {
        public int buildingUniqueId;
        public int buildingId;
        public int childId;
        public SerializableVector3 pos;
        public int heading;
        public short currentHp;
    }
}
