/*
 * Builds a Lerp from the incoming noise and the outputs of noiseLow and noiseHigh. Both stages
 * must be assigned.
 */
using AccidentalNoise;

public class NoiseDemoLerp : NoiseDemo
{
    public NoiseDemo noiseLow;
    public NoiseDemo noiseHigh;

    public override NoiseBase Run(NoiseBase noiseBase)
    {
        return new Lerp(noiseBase, this.noiseLow.Run(), this.noiseHigh.Run());
    }
}
