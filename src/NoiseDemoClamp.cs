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
        // Both bound sources must be set. If either is missing, the constant low and high are
        // used.
        if ((Object) this.noiseLow != (Object) null && (Object) this.noiseHigh != (Object) null)
            return (NoiseBase) new Clamp(noiseBase, this.noiseLow.Run(), this.noiseHigh.Run());
        return (NoiseBase) new Clamp(noiseBase, this.low, this.high);
    }
}
