/*
 * Wraps the incoming noise in NoiseDX with the configured offset, which defaults to 1.
 */
using AccidentalNoise;

public class NoiseDemoDX : NoiseDemo
{
    public double offset = 1.0;

    public override NoiseBase Run(NoiseBase noiseBase)
    {
        return new NoiseDX(noiseBase, this.offset);
    }
}
