/*
 * Starts a GradientAdvanced source that ignores the incoming noise. It keeps non-positive values
 * and multiplies positive ones by valueMul, so with valueMul 2, 0.4 becomes 0.8.
 */
using AccidentalNoise;

public class NoiseDemoGradientAdvancedHDRSimple : NoiseDemo
{
    public double valueMul = 1.0;
    public double x1;
    public double y1;
    public double x2;
    public double y2;

    public override NoiseBase Run(NoiseBase noiseBase)
    {
        return this.Run();
    }

    public override NoiseBase Run()
    {
        return new GradientAdvanced(this.x1, this.y1, this.x2, this.y2, (TwoDoublesToDouble) ((v, n) => v <= 0.0 ? v : v * this.valueMul));
    }
}
