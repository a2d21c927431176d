/*
 * Static factories for noise graphs shared by several systems, built from AccidentalNoise modules.
 * These include biome and white noise, an ore mask, thresholded and warped caves, and horizontal
 * and vertical fractals. Each call builds a new graph, so callers that need one shared instance
 * must cache it, as NoiseInstances does.
 */
using AccidentalNoise;
using UnityEngine;

public class NoiseModulesGlobal {

    public static NoiseBase BiomeFractal(double frequency) {
        // Larger frequency values give smaller biome patches, and the 1/36 domain scale enlarges
        // all features 36 times.
        return new ScaleDomain(
            new FractalFBM(
                AccidentalNoise.BasisTypes.SIMPLEX, AccidentalNoise.InterpTypes.CUBIC,
                3, frequency
            ),
            1.0 / 36
        );
    }

    public static NoiseBase WhiteNoise() {
        // White basis with no interpolation gives uncorrelated per-coordinate values.
        return new FractalFBM(AccidentalNoise.BasisTypes.WHITE, AccidentalNoise.InterpTypes.NONE, 1, 1);
    }

    public static NoiseBase Ore() {
        // A half-scaled fractal is combined with a second fractal through MulAboveZero, and the
        // whole graph is read at 1/128 scale.
        return new ScaleDomain(
            new MulAboveZero(
                new ScaleOffset(
                    new FractalFBM(
                        AccidentalNoise.BasisTypes.SIMPLEX,
                        AccidentalNoise.InterpTypes.NONE,
                        3, 3
                    ),
                    1f / 2,
                    0
                ),
                new FractalFBM(
                    AccidentalNoise.BasisTypes.SIMPLEX,
                    AccidentalNoise.InterpTypes.NONE,
                    2, 2
                ),
                true
            ),
            1.0 / 128
        );
    }

    public static NoiseBase Caves(double widthModifier = 0.93, double scale = 1.5) {
        // Ridged noise is cut at widthModifier into the constants 1 and 0 to form the raw cave
        // mask.
        NoiseBase pass = new Select(
            new FractalRidgedMulti(
                BasisTypes.GRADIENT, InterpTypes.QUINTIC,
                1, 2
            ),
            1, 0,
            widthModifier
        );

        NoiseBase scaleOffset = new ScaleOffset(
            new FractalFBM(
                BasisTypes.GRADIENT, InterpTypes.QUINTIC,
                6, 3
            )
            ,
            0.35,
            0
        );

        NoiseBase transposed = new ScaleDomain(
            new TranslateDomain(
                pass,
                scaleOffset,
                Const.Zero
            ),
            scale
        );

        // The warped mask is inverted as one minus its value and enlarged 128 times.
        return new ScaleDomain(
            new Sub(
                Const.One,
                transposed
            ),
            1.0 / 128
        );
    }

    public static NoiseBase HorizontalFractal() {
        return new FractalFBM1DH(
            AccidentalNoise.BasisTypes.SIMPLEX, AccidentalNoise.InterpTypes.CUBIC,
            2, 0.5
        );
    }

    public static NoiseBase HorizontalFractal2() {
        // A 1D fractal enlarged 96 times forms the base, with white noise added at a tenth of its
        // strength.
        NoiseBase n1 = new ScaleDomain(
            new FractalFBM1DH(
                AccidentalNoise.BasisTypes.SIMPLEX, AccidentalNoise.InterpTypes.NONE,
                1, 1.25
            ),
            1.0 / 96
        );
        NoiseBase n2 = new FractalFBM(
            AccidentalNoise.BasisTypes.WHITE, AccidentalNoise.InterpTypes.NONE,
            1, 1
        );

        return new Add(
            n1,
            new Mul(
                n2,
                new Const(0.1)
            )
        );
    }

    public static NoiseBase VerticalFractal1() {
        return new FractalFBM(AccidentalNoise.BasisTypes.SIMPLEX, AccidentalNoise.InterpTypes.NONE, 2, 5);
    }
    public static NoiseBase VerticalFractal2() {
        return new FractalFBM(AccidentalNoise.BasisTypes.SIMPLEX, AccidentalNoise.InterpTypes.LINEAR, 1, 3);
    }

}
