/*
 * Applies ScaleOffset to the incoming noise. It uses the noiseScale and noiseOffset stages only
 * when both are assigned, and the fixed scale and offset otherwise.
 */
using AccidentalNoise;
using UnityEngine;

public class NoiseDemoScaleOffset : NoiseDemo
{
    public double scale;
    public double offset;
    public NoiseDemo noiseScale;
    public NoiseDemo noiseOffset;

    public override NoiseBase Run(NoiseBase noiseBase)
    {
        if (this.noiseScale != null && this.noiseOffset != null)
            return new ScaleOffset(noiseBase, this.noiseScale.Run(), this.noiseOffset.Run());
        return new ScaleOffset(noiseBase, this.scale, this.offset);
    }
}
