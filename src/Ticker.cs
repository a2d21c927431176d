using UnityEngine;

/// <summary>
/// Counts fixed ticks, 20 per second, from accumulated frame time, and shows the count in a debug
/// line.
/// </summary>
public class Ticker
{
    public long Ticks { get; private set; }
    private float tickTimer = 0;

    public const int TICKS_PER_SECOND = 20;
    private const float TICK_TIME = 1f / TICKS_PER_SECOND;

    public Ticker(long startTicks = 0)
    {
        Ticks = startTicks;
        Game.Instance.Debug.Add(new Debug.Line("Ticks", build => build.Append(Ticks)));
    }

    /// <summary>
    /// Gives at most one tick per call and keeps the leftover time; for example, 0.12 s leaves 0.07
    /// s, which ticks again on the next call.
    /// </summary>
    public bool Tick(float deltaTime)
    {
        tickTimer += deltaTime;
        if (tickTimer >= TICK_TIME)
        {
            tickTimer -= TICK_TIME;
            Ticks++;
            return true;
        }
        return false;
    }
}
