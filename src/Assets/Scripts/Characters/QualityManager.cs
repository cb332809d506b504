/*
 * Switches asset loading to a low-quality set while isLow is true: prefab loads try a "-Faceted"
 * variant first, and prefixScene supplies a "_low" scene suffix.
 */
using UnityEngine;

public class QualityManager
{
    public static bool isLow = false;
    public static string prefixScene { get { return isLow ? "_low" : string.Empty; } }

    public static GameObject GetObject(string path)
    {
        if (isLow)
        {
            GameObject low = Resources.Load(path + "-Faceted") as GameObject;

            if (low != null) return low;
        }
        return Resources.Load(path) as GameObject;
    }
}
