using AccidentalNoise;
using UnityEngine;

public class NoiseDemoTestLambdaWave : NoiseDemo
{
    public NoiseBase derivativeMap;
    public float frequency;
    public float strength;

    public override NoiseBase Run(NoiseBase noiseBase)
    {
        return (NoiseBase) new NoiseLambda(noiseBase, (LambdaNoiseFunc) ((s, x, y, data) =>
        {
            double num1 = s.Get(x - 1.0, y);
            double num2 = s.Get(x, y);
            // Only a rising step from x-1 to x blends toward the wave. A falling step keeps the
            // original value.
            double val2 = num2 - num1 < 0.0 ? 0.0 : num2 - num1;
            double t = num2;
            // The wave is faded in by value: full strength at 0.65 and above, half at 0.325.
            double num3 = num2 + Mathf.Pow(Mathf.Abs(Mathf.Sin(((float) x + (0.75f + (float) num2 * 0.25f)) * this.frequency)), 2f) * this.strength * Mathf.Clamp01((float) num2 / 0.65f);
            return num3 * val2 + t * (1.0 - val2);
        }));
    }
}
