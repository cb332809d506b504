// Stands in for Time of Day's TOD_Weather with the game's added members: plain, it keeps the weather fields; the game's own
// cycle turns the weather when timer runs out: rain comes (overcast) or goes (clear), each change counted.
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

    private const float RAIN_INTENSITY = 1000f;
    private const float CLEAR_TIME = 300f;
    private const float RAIN_TIME = 120f;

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

    void Update()
    {
        timer -= Time.deltaTime;
        changeWeather = timer <= 0f;
        if (!changeWeather)
            return;

        isRainNow = !isRainNow;
        countWeather++;
        Clouds = isRainNow ? TOD_CloudType.Overcast : TOD_CloudType.None;
        rainController.Intensity = isRainNow ? RAIN_INTENSITY : 0f;
        timer = isRainNow ? RAIN_TIME : CLEAR_TIME;
    }
}
