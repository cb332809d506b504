// Stands in for Time of Day's TOD_Weather with the game's added members: plain, it keeps the weather fields and changes nothing by itself.
using System;
using UnityEngine;

public class TOD_Weather : MonoBehaviour
{
    [Serializable]
    public class WeatherState
    {
        public TOD_WeatherType Weather;
    }

    // the admin panel's weather list
    public static WeatherState[] weathers =
    {
        new WeatherState { Weather = TOD_WeatherType.Clear },
        new WeatherState { Weather = TOD_WeatherType.Dust },
        new WeatherState { Weather = TOD_WeatherType.Fog }
    };

    public float FadeTime = 0.05f;
    public TOD_CloudType Clouds;
    public TOD_WeatherType Weather;

    public float timer = 30f;
    public bool isRainNow;
    public bool changeWeather;
    public int countWeather;
    public RainController rainController;

    // new game: the weather a save starts with
    public void Init()
    {
        Clouds = TOD_CloudType.None;
        Weather = TOD_WeatherType.Clear;
        timer = 30f;
        isRainNow = false;
        changeWeather = false;
        countWeather = 0;
    }
}
