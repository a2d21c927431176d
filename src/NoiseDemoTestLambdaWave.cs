/*
 * Wraps the incoming noise in a NoiseLambda that adds a squared-sine ripple where the source rises
 * along x. How much of the ripple shows depends on the size of that rise.
 */
using AccidentalNoise;
using UnityEngine;

public class NoiseDemoTestLambdaWave : NoiseDemo
{
    public NoiseBase derivativeMap;
    public float frequency;
    public float strength;

    public override NoiseBase Run(NoiseBase noiseBase)
    {
        return new NoiseLambda(noiseBase, (LambdaNoiseFunc) ((s, x, y, data) =>
        {
            double previous = s.Get(x - 1.0, y);
            double current = s.Get(x, y);
            // rise is the increase from the sample one unit to the left, floored at 0. For
            // example, 0.2 followed by 0.5 gives 0.3, so the result is 30% waved and 70%
            // unchanged.
            double rise = current - previous < 0.0 ? 0.0 : current - previous;
            double waved = current + Mathf.Pow(Mathf.Abs(Mathf.Sin(((float) x + (0.75f + (float) current * 0.25f)) * this.frequency)), 2f) * this.strength * Mathf.Clamp01((float) current / 0.65f);
            return waved * rise + current * (1.0 - rise);
        }));
    }
}
