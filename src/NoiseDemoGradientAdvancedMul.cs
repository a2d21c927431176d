/*
 * Starts a GradientAdvanced source that passes the input module along. It multiplies positive
 * values by n, leaves values at or below zero unchanged, and ignores the incoming noise.
 */
using AccidentalNoise;

public class NoiseDemoGradientAdvancedMul : NoiseDemo
{
    public double x1;
    public double y1;
    public double x2;
    public double y2;
    public NoiseBase input;

    public override NoiseBase Run(NoiseBase noiseBase)
    {
        return this.Run();
    }

    public override NoiseBase Run()
    {
        return new GradientAdvanced(this.x1, this.y1, this.x2, this.y2, (TwoDoublesToDouble) ((v, n) => v <= 0.0 ? v : v * n), this.input);
    }
}
