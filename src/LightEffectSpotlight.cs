/*
 * Lights a cone around BeamAngle with a full-strength core and a linear fade at its edges.
 */
using UnityEngine;

/// <summary>
/// Restricts a light to 2 * beamSpread degrees of the x-axis around beamAngle.
/// </summary>
public class LightEffectSpotlight : ILightEffect
{
    public float BeamAngle { get; set; }

    public float BeamSpread { get; set; } = 180;
    public const float Penumbra = 15;

    public Color GetColor(LocalLight light, Vector2 delta)
    {
        float v = light.Lum;
        float minDist = 1;

        // Sin gives x and Cos gives y, so angle 0 points along +y and 90 along +x, matching the
        // Atan2(x, y) below.
        var beamVec = new Vector2(
            Mathf.Sin(BeamAngle * (Mathf.PI / 180)), 
            Mathf.Cos(BeamAngle * (Mathf.PI / 180))
        );

        float fillet = 0;
        // Beams narrower than 45 degrees shift the offset along the beam by fillet, and points
        // within fillet of that shifted origin stay dark. Example: spread 15 gives fillet 1 -
        // 15/45 ≈ 0.67.
        if (BeamSpread < 45)
        {
            fillet = 1f - BeamSpread / 45f;
            delta += beamVec * fillet;
        }

        float dist = delta.magnitude;

        if (BeamSpread < 45 && dist < fillet)
            return Color.black;

        float angle = Mathf.Abs(Mathf.DeltaAngle(Mathf.Atan2(delta.x, delta.y) * Mathf.Rad2Deg, BeamAngle));
        // The core ends 7.5 degrees inside BeamSpread, and the fade runs for Penumbra degrees past
        // that.
        float beamSpreadHalfEdge = Mathf.Max(BeamSpread - 7.5f, 0);

        //draw full beam
        if (angle < beamSpreadHalfEdge)
            return light.Color * LocalLight.CalcBrightness(v, dist + minDist);

        //draw penumbra
        if (angle < (beamSpreadHalfEdge + Penumbra))
        {
            // Fades linearly from full at the core edge to zero. Example: spread 30 puts the core
            // edge at 22.5, so at 30 degrees lum is 7.5, giving half brightness.
            float lum = (beamSpreadHalfEdge + Penumbra) - angle;
            return light.Color * (lum / Penumbra) * LocalLight.CalcBrightness(v, dist + minDist);
        }

        return Color.black;
    }
}
