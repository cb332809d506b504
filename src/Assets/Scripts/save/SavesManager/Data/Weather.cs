/*
 * Serializable snapshot of weather and rain values filled by SaveLoad.SetWeather. A newly
 * constructed one has timer set to 30.
 */
using System;

[Serializable]
public class SaveWeather
{
    public TOD_CloudType Clouds;
    public TOD_WeatherType Weather;
    public float timer = 30f;
    public bool isRainNow;
    public bool changeWeather;
    public int countWeather;
    public float rainRangeIntensity, rainintensity, rainFogRange;
}
