using UnityEngine;

public static class MathHelper
{
    /// <summary>
    /// -1, 0 or 1; unlike Mathf.Sign, 0 gives 0.
    /// </summary>
    public static int Sign(float value) => value > 0 ? 1 : value < 0 ? -1 : 0;

    public static bool SameSign(float a, float b) => Sign(a) == Sign(b);

    /// <summary>
    /// Angle of a vector in degrees, counter-clockwise from the positive x axis, -180 to 180.
    /// </summary>
    public static float Degrees(Vector2 vector) => Mathf.Atan2(vector.y, vector.x) * Mathf.Rad2Deg;

    public static Vector2 Vector2FromDegrees(float degrees) => new Vector2(Mathf.Cos(degrees * Mathf.Deg2Rad), Mathf.Sin(degrees * Mathf.Deg2Rad));

    /// <summary>
    /// Rotation about the z axis.
    /// </summary>
    public static Quaternion AngleToQ(float degrees) => Quaternion.Euler(0, 0, degrees);

    /// <summary>
    /// Modulo that is never negative for a positive m: Mod(-0.25, 1) is 0.75.
    /// </summary>
    public static float Mod(float value, float m) => (value % m + m) % m;

    public static int Mod(int value, int m) => (value % m + m) % m;

    public static float Abs(this float value) => Mathf.Abs(value);
}
