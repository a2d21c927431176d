using UnityEngine;

public static class LightColor
{
    public static class Temps
    {
        public const int MATCH_FLAME = 1750;
        public const int CANDLE_FLAME = 2000;
        public const int SUNLIGHT_RISESET = 2150;
        public const int HIGH_PRESSURE_SODIUM = 2200;
        public const int STANDARD_INCANDESCENT = 2700;
        public const int TUNGSTEN_BULB = 2700;
        public const int HALOGEN = 3000;
        public const int TUNGSTEN_LAMP_1K = 3000;
        public const int QUARTZ_LAMP = 3350;
        public const int WARM_METAL_HALIDE = 4000;
        public const int FLOURESCENT_LOW = 3200;
        public const int FLOURESCENT_COOL = 4200;
        public const int FLOURESCENT_HIGH = 7500;
        public const int TUNGSTEN_LAMP_2K = 3275;
        public const int TUNGSTEN_LAMP_5K = 3380;
        public const int CLEAR_METAL_HALIDE = 4000;
        public const int SUNLIGHT_NOSKY = 4800;
        public const int SUNLIGHT_NOON = 5000;
        public const int SUNLIGHT_SKY = 5500;
        public const int DAYLIGHT_METAL_HALIDE = 5500;
        public const int SUNLIGHT_CLOUDS = 6000;
        public const int SUNLIGHT_OVERCAST = 7000;
        public const int OUTDOOR_SHADE = 7500;
    }

    /// <summary>
    /// Converts a temperature in kelvin to an RGB Color through a piecewise curve fit that works in
    /// hundreds of kelvin; Temps gives named temperatures to pass in.
    /// </summary>
    public static Color TempK(int K)
    {
        float temp = K / 100.0f;
        float r, g, b;

        // At or below 6600 K red is full and green follows a log curve; above it, red and green
        // fall off by a power of (temp - 60).
        if (temp <= 66)
            r = 255;
        else 
        {
            r = temp - 60;
            r = 329.69873f * Mathf.Pow(r, -0.1332047632f);
        }

        if (temp <= 66)
        {
            g = 99.4708f * Mathf.Log(temp) - 161.11957f;
        } 
        else
        {
            g = temp - 60;
            g = 288.12216f * Mathf.Pow(g, -0.0755148493f);
        }
        
        // Blue is full from 6600 K, zero at or below 1900 K, and a log curve in between.
        if (temp >= 66)
            b = 255;
        else if (temp <= 19)
            b = 0;
        else {
            b = 138.51773f * Mathf.Log(temp - 10) - 305.0448f;
        }

        // Channels are clamped to 0..255 before scaling to 0..1. Example: 2700 K gives temp 27, r
        // 255, g = 99.4708 * ln 27 - 161.12 ≈ 166.7, and b = 138.52 * ln 17 - 305.04 ≈ 87.4, about
        // (1, 0.65, 0.34).
        return new Color 
        (
            Mathf.Clamp(r, 0f, 255f) / 255.0f,
            Mathf.Clamp(g, 0f, 255f) / 255.0f,
            Mathf.Clamp(b, 0f, 255f) / 255.0f
        );
    }
}
