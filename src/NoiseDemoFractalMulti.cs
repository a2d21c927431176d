/*
 * Starts a new FractalMulti source from its basis, interpolation, octave and integer frequency
 * fields. Both Run overloads discard the incoming noise.
 */
using AccidentalNoise;

public class NoiseDemoFractalMulti : NoiseDemo
{
    public BasisTypes basisTypes;
    public InterpTypes interpTypes;
    public int octaves;
    public int frequency;

    public override NoiseBase Run(NoiseBase noiseBase)
    {
        return this.Run();
    }

    public override NoiseBase Run()
    {
        return new FractalMulti(this.basisTypes, this.interpTypes, this.octaves, this.frequency);
    }
}
