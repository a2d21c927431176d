/*
 * Scales the incoming noise's domain by the two noise stages when both are assigned. If either is
 * missing, it uses the fixed sx and sy.
 */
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
        if (this.noiseSX != null && this.noiseSY != null)
            return new ScaleDomain(noiseBase, this.noiseSX.Run(), this.noiseSY.Run());
        return new ScaleDomain(noiseBase, this.sx, this.sy);
    }
}
