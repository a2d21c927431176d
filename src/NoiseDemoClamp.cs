/*
 * Wraps the incoming noise in Clamp. The noise bounds are used only when both are assigned; if one
 * is missing, the fixed low and high apply.
 */
using AccidentalNoise;
using UnityEngine;

public class NoiseDemoClamp : NoiseDemo
{
    public double low;
    public double high;
    public NoiseDemo noiseLow;
    public NoiseDemo noiseHigh;

    public override NoiseBase Run(NoiseBase noiseBase)
    {
        if (this.noiseLow != null && this.noiseHigh != null)
            return new Clamp(noiseBase, this.noiseLow.Run(), this.noiseHigh.Run());
        return new Clamp(noiseBase, this.low, this.high);
    }
}
