namespace SurvivalClient.EditorHelper
{
    // The world ids of the resources placed on the island: each resource type (its resource_id) owns one block
    // of ids, [type * ID_RANGE, type * ID_RANGE + ID_RANGE - 1], so the type of a placed resource reads from its id.
    public static class SetUniqueIdResources
    {
        public const int ID_RANGE = 100000;

        public static int GetMinValue(int type)
        {
            return type * ID_RANGE;
        }

        public static int GetMaxValue(int type)
        {
            return GetMinValue(type) + ID_RANGE - 1;
        }
    }
}
