using AccidentalNoise;
using UnityEngine;

public class NoiseDemoScaleDomain : NoiseDemo
{
    public double sx;
    public double sy;
    public NoiseDemo noiseSX;
    public NoiseDemo noiseSY;

    public override NoiseBase Run(NoiseBase noiseBase)
    {
        // Both scale sources must be set, or the constant sx and sy are used.
        if ((Object) this.noiseSX != (Object) null && (Object) this.noiseSY != (Object) null)
            return (NoiseBase) new ScaleDomain(noiseBase, this.noiseSX.Run(), this.noiseSY.Run());
        return (NoiseBase) new ScaleDomain(noiseBase, this.sx, this.sy);
    }
}
