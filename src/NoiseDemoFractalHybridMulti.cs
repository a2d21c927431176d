/*
 * Starts a new FractalHybridMulti source from its basis, interpolation, octave and integer
 * frequency fields. Both Run overloads discard the incoming noise.
 */
using AccidentalNoise;

public class NoiseDemoFractalHybridMulti : NoiseDemo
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
        return new FractalHybridMulti(this.basisTypes, this.interpTypes, this.octaves, this.frequency);
    }
}
