/*
 * Starts a new Gradient source between (x1, y1) and (x2, y2). Both Run overloads ignore the
 * incoming noise.
 */
using AccidentalNoise;

public class NoiseDemoGradient : NoiseDemo
{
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
        return new Gradient(this.x1, this.y1, this.x2, this.y2);
    }
}
