using UnityEngine;

/// <summary>
/// Free-fall sums under Physics2D gravity. Gravity is negative (downward); the sums use its size.
/// </summary>
public static class PhysicsHelper
{
    public static float Gravity => Physics2D.gravity.y;

    public static float FixedTime => Time.fixedDeltaTime;

    /// <summary>
    /// The force that, applied for one fixed step, starts a rise of the given height:
    /// sqrt(2gh) / step, e.g. 1 block gives about 4.43 / 0.02 = 221.
    /// </summary>
    public static float CalcJumpForce(float blocks)
    {
        return Mathf.Sqrt(2 * -Gravity * blocks) / FixedTime;
    }

    /// <summary>
    /// Seconds to fall (or rise to the apex of) the given height: sqrt(2h/g).
    /// </summary>
    public static float FallTimeForHeight(float height)
    {
        return Mathf.Sqrt(2 * height / -Gravity);
    }

    /// <summary>
    /// Kinetic energy in joules after falling for the given seconds: m(gt)^2/2.
    /// </summary>
    public static float ImpactEnergy(float mass, float seconds)
    {
        float speed = Gravity * seconds;
        return mass * speed * speed / 2;
    }
}
