/*
 * Builds a fixed chain. FBM noise is scaled by 0.25 and added to a gradient from (0,0) to (0,1),
 * selected between 0 and 1 at threshold 0.5, and then domain-scaled by 1/128.
 */
using AccidentalNoise;

public class NoiseModulesExtension
{
    public static NoiseBase Dunes()
    {
        return new ScaleDomain(new Select(new Add(new ScaleOffset(new FractalFBM(BasisTypes.SIMPLEX, InterpTypes.QUINTIC, 1, 1.0), 0.25, 0.0), new Gradient(0.0, 0.0, 0.0, 1.0)), 0.0, 1.0, 0.5), 0.0078125);
    }
}
