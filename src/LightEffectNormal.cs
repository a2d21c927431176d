/*
 * Scales a light's color by CalcBrightness at the offset's length plus one.
 */
using UnityEngine;

public class LightEffectNormal : ILightEffect
{
    public Color GetColor(LocalLight light, Vector2 delta)
    {
        float minDist = 1;
        return light.Color * LocalLight.CalcBrightness(light.Lum, delta.magnitude + minDist);
    }
}
