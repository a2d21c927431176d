/*
 * Starts a new FractalFBM source from its basis, interpolation, octave and double frequency
 * fields. Both Run overloads discard the incoming noise.
 */
using AccidentalNoise;

public class NoiseDemoFractalFBM : NoiseDemo
{
    public BasisTypes basisTypes;
    public InterpTypes interpTypes;
    public int octaves;
    public double frequency;

    public override NoiseBase Run(NoiseBase noiseBase)
    {
        return this.Run();
    }

    public override NoiseBase Run()
    {
        return new FractalFBM(this.basisTypes, this.interpTypes, this.octaves, this.frequency);
    }
}
