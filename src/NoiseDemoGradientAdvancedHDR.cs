/*
 * Starts a GradientAdvanced source, ignoring the incoming noise. Its callback keeps values at or
 * below zero and scales positive ones. Without valueMul it multiplies by n; with valueMul, that
 * stage's output is passed as the extra module.
 */
using AccidentalNoise;
using UnityEngine;

public class NoiseDemoGradientAdvancedHDR : NoiseDemo
{
    public double x1;
    public double y1;
    public double x2;
    public double y2;
    public NoiseDemo valueMul;
    public double baseMul = 1.0;
    public double finalMul = 1.0;
    public float minNoiseValue;

    public override NoiseBase Run(NoiseBase noiseBase)
    {
        return this.Run();
    }

    public override NoiseBase Run()
    {
        if (this.valueMul == null)
            return new GradientAdvanced(this.x1, this.y1, this.x2, this.y2, (TwoDoublesToDouble) ((v, n) => v <= 0.0 ? v : v * n));
        // n is first raised to at least minNoiseValue. With v 0.5, n 0.2, minNoiseValue 0.3,
        // baseMul 1 and finalMul 2, the result is 0.5*2*(1+0.3) = 1.3.
        return new GradientAdvanced(this.x1, this.y1, this.x2, this.y2, (TwoDoublesToDouble) ((v, n) => v <= 0.0 ? v : v * this.finalMul * (this.baseMul + (double) Mathf.Max(this.minNoiseValue, (float) n))), this.valueMul.Run());
    }
}
