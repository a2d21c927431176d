/*
 * Wraps the incoming noise in NoiseDXY01, passing the derivativeMap module and the offset field.
 */
using AccidentalNoise;

public class NoiseDemoDXY01 : NoiseDemo
{
    public NoiseBase derivativeMap;
    public double offset;

    public override NoiseBase Run(NoiseBase noiseBase)
    {
        return new NoiseDXY01(noiseBase, this.derivativeMap, this.offset);
    }
}
