/*
 * Each property reads its PlayerPrefs key, falling back to a default when the key is unset, and
 * writes the key back when set. Booleans are stored as 1 or 0 through GetBool and SetBool. Nothing
 * here calls PlayerPrefs.Save. The Min and Max constants are not applied by any setter here.
 */
using UnityEngine;

// Player settings, kept in PlayerPrefs.
public static class MyGameManager
{
    /// <summary>
    /// The camera defaults below, 200 and 300, fall inside these ranges.
    /// </summary>
    public const int MinCameraSesitivity = 100;
    public const int MaxCameraSesitivity = 300;
    public const int MinCameraDistance = 100;
    public const int MaxCameraDistance = 500;
    public const int MaxCameraSKY = 2000;

    public static float musicVolume
    {
        get { return PlayerPrefs.GetFloat("musicVolume", 1f); }
        set { PlayerPrefs.SetFloat("musicVolume", value); }
    }

    public static float soundVolume
    {
        get { return PlayerPrefs.GetFloat("soundVolume", 1f); }
        set { PlayerPrefs.SetFloat("soundVolume", value); }
    }

    public static int cameraSesitivity
    {
        get { return PlayerPrefs.GetInt("cameraSesitivity", 200); }
        set { PlayerPrefs.SetInt("cameraSesitivity", value); }
    }

    public static int cameraDistance
    {
        get { return PlayerPrefs.GetInt("cameraDistance", 300); }
        set { PlayerPrefs.SetInt("cameraDistance", value); }
    }

    public static bool autoDistance
    {
        get { return GetBool("autoDistance", true); }
        set { SetBool("autoDistance", value); }
    }

    public static bool fog
    {
        get { return GetBool("fog", true); }
        set { SetBool("fog", value); }
    }

    public static bool autoTarget
    {
        get { return GetBool("autoTarget", true); }
        set { SetBool("autoTarget", value); }
    }

    public static int qualityLevel
    {
        // Until this is set, the default is the level Unity is currently using, so the first read
        // returns the active quality.
        get { return PlayerPrefs.GetInt("qualityLevel", QualitySettings.GetQualityLevel()); }
        set { PlayerPrefs.SetInt("qualityLevel", value); }
    }

    // -1 until the player has rated the game, then the stars given
    public static int rateUs
    {
        get { return PlayerPrefs.GetInt("rateUs", -1); }
        set { PlayerPrefs.SetInt("rateUs", value); }
    }

    public static string language
    {
        get { return PlayerPrefs.GetString("language", "English"); }
        set { PlayerPrefs.SetString("language", value); }
    }

    // true until the first launch has been reported
    public static bool firstLaunchBegin
    {
        get { return GetBool("firstLaunchBegin", true); }
        set { SetBool("firstLaunchBegin", value); }
    }

    public static bool firstLaunchComplete
    {
        get { return GetBool("firstLaunchComplete", true); }
        set { SetBool("firstLaunchComplete", value); }
    }

    private static bool GetBool(string key, bool defaultValue)
    {
        // Any stored value other than 1 reads as false.
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    private static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }
}
