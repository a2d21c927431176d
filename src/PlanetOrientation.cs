/*
 * Turns the game tick counter into days of 24000 ticks and an angle within the current day, which
 * Tick stores as a unit vector. Dayness is derived from the vector's y component plus an offset. A
 * nonzero static override replaces both the orientation and the offset on each Tick.
 */
using UnityEngine;

public class PlanetOrientation {

    public const float DefaultDaylightOffset = 1f / 8f;
    public Vector2 Orientation { get; private set; }
    public float DayLightOffset = DefaultDaylightOffset;

    public static Vector2 OverrideOrientation { get; set; }
    public static float OverrideDayLightOffset { get; set; }

    public PlanetOrientation() {
        Orientation = Vector2.up;
    }

    public void Tick() {
        long ticks = Game.Instance.Ticker.Ticks;

        Day = (int) (ticks / Period);
        float angle = (float) ((int) (ticks - Period * Day) * System.Math.PI * 2 / Period);
        Orientation = new Vector2(Mathf.Sin(angle), Mathf.Cos(angle));
        if (OverrideOrientation.SqrMagnitude() > 0f) {
            Orientation = OverrideOrientation;
            DayLightOffset = OverrideDayLightOffset;
        } else {
            DayLightOffset = DefaultDaylightOffset;
        }
    }

    public int Period => 24000;

    public int Day { get; private set; }
    /// <summary>
    /// At dusk y is 0, which gives 0.5 + 0.125 = 0.625 with the default offset; the result is
    /// clamped to 0..1.
    /// </summary>
    public float Dayness => Mathf.Clamp((Orientation.y + 1f) / 2f + DayLightOffset, 0f, 1f);
    public float NightFactor => 1 - Dayness;

}
