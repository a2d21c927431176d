/*
 * Lights like LightEffectNormal, but Perlin noise over time, offset per light by its position's
 * hash, scales luminance between 65% and full.
 */
using UnityEngine;

public class LightEffectFireFlicker : ILightEffect
{
    public Color GetColor(LocalLight light, Vector2 delta)
    {
        float minDist = 1;
        float lum = light.Lum;
        float noise = Mathf.PerlinNoise(light.pos.x, (light.pos.GetHashCode() & 4095) + Time.time * 5);
        lum = Mathf.Lerp(lum * 0.65f, lum, noise);
        return light.Color * LocalLight.CalcBrightness(lum, delta.magnitude + minDist);
    }
}
