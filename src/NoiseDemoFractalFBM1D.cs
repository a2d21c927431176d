/*
 * Starts a new one-dimensional FBM source and discards any incoming noise. direction picks
 * FractalFBM1DH for Horizontal and FractalFBM1DV otherwise.
 */
using AccidentalNoise;

public class NoiseDemoFractalFBM1D : NoiseDemo
{
    public BasisTypes basisTypes;
    public InterpTypes interpTypes;
    public int octaves;
    public double frequency;
    public NoiseDemoFractalFBM1D.Direction direction;

    public override NoiseBase Run(NoiseBase noiseBase)
    {
        return this.Run();
    }

    public override NoiseBase Run()
    {
        // Any value other than Horizontal, including an integer cast outside the enum, selects the
        // vertical module.
        if (this.direction != NoiseDemoFractalFBM1D.Direction.Horizontal)
            return new FractalFBM1DV(this.basisTypes, this.interpTypes, this.octaves, this.frequency);
        return new FractalFBM1DH(this.basisTypes, this.interpTypes, this.octaves, this.frequency);
    }

    public enum Direction
    {
        Horizontal,
        Vertical,
    }
}
