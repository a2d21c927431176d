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
        // Any value other than Horizontal, including unknown values, picks the vertical variant.
        if (this.direction != NoiseDemoFractalFBM1D.Direction.Horizontal)
            return (NoiseBase) new FractalFBM1DV(this.basisTypes, this.interpTypes, new int?(this.octaves), new double?(this.frequency));
        return (NoiseBase) new FractalFBM1DH(this.basisTypes, this.interpTypes, new int?(this.octaves), new double?(this.frequency));
    }

    public enum Direction
    {
        Horizontal,
        Vertical,
    }
}
