/*
 * Builds AccidentalNoise trees for terrain. The two mountain shapes threshold a gradient at 0.5 to
 * give 0 or 1, after fractal noise is added to the gradient or shifts its domain. The cave mask
 * inverts ridged noise whose domain is warped by fractal noise. Each final ScaleDomain multiplies
 * coordinates by 0.5/64, so one noise unit spans 128 input units.
 */
using AccidentalNoise;

public static class NoiseModules
{
    public static NoiseBase Mountains0()
    {
        var scaleOffset = new ScaleOffset(new FractalFBM(BasisTypes.SIMPLEX, InterpTypes.CUBIC, 6, 2), 0.5, 0.0);
        NoiseBase scalar = new Gradient(0, 0, 0, 1);

        NoiseBase add = new Add(scaleOffset, scalar);

        return new ScaleDomain(new Select(add, 0.0, 1.0, 0.5), 0.5 / 64.0);
    }

    public static NoiseBase Mountains1()
    {
        NoiseBase a = new Gradient(0, 0, 0, 1);
        
        NoiseBase c = new ScaleDomain(new ScaleOffset(new FractalFBM(BasisTypes.GRADIENT, InterpTypes.QUINTIC, 6, 2), 0.5, 0.0), 1.0, 0);
        
        // Unlike Mountains0, the fractal noise moves where the gradient is sampled instead of
        // being added to its value.
        return new ScaleDomain(new Select(new TranslateDomain(a, Const.Zero, c), 0.0, 1.0, 0.5), 0.5 / 64.0);
    }

    public static NoiseBase Caves0(double widthModifier = 0.93, double scale = 1.5)
    {
        var a = new Select(new FractalRidgedMulti(BasisTypes.GRADIENT, InterpTypes.QUINTIC, 1, 2), 1, 0, widthModifier);
        NoiseBase b = new ScaleOffset(new FractalFBM(BasisTypes.GRADIENT, InterpTypes.QUINTIC, 6, 3), 0.35, 0);
        var c = new ScaleDomain(new TranslateDomain(a, b, Const.Zero), scale);
        return new ScaleDomain(new Sub(Const.One, c), 0.5 / 64.0);
    }
}
