/*
 * Wraps the incoming noise in NoiseDXY with separate X and Y offsets, each defaulting to 1.
 */
using AccidentalNoise;

public class NoiseDemoDXY : NoiseDemo
{
    public double offsetX = 1.0;
    public double offsetY = 1.0;

    public override NoiseBase Run(NoiseBase noiseBase)
    {
        return new NoiseDXY(noiseBase, this.offsetX, this.offsetY);
    }
}
