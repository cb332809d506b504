using UnityEngine;

// Admin panel's custom weather: while use is on, the island's weather, clouds and rain are held at the values set here.
public class WeatherUpdateer : MonoBehaviour
{
    private const float RAIN_INTENSITY = 1000f;

    public bool use;
    public bool isRainNow;
    public TOD_WeatherType Weather;
    public TOD_CloudType Clouds;

    private TOD_Weather weather;

    void Update()
    {
        if (!use)
            return;
        if (weather == null)
            weather = FindObjectOfType<TOD_Weather>();
        if (weather == null)
            return;

        weather.Weather = Weather;
        weather.Clouds = Clouds;
        weather.isRainNow = isRainNow;
        if (weather.rainController != null)
        {
            weather.rainController.Intensity = isRainNow ? RAIN_INTENSITY : 0f;
        }
    }
}
