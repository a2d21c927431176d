/*
 * Wraps the incoming noise in NoiseDY with the configured offset, which defaults to 1.
 */
using AccidentalNoise;

public class NoiseDemoDY : NoiseDemo
{
    public double offset = 1.0;

    public override NoiseBase Run(NoiseBase noiseBase)
    {
        return new NoiseDY(noiseBase, this.offset);
    }
}
