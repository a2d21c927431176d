/*
 * Static factories that compose AccidentalNoise modules into desert and general terrain graphs.
 * Several take other graphs as inputs and are meant to be chained. For example, DX differentiates
 * a dunes noise, Dunes uses that derivative with a scaled gradient, and Stripes warps a derivative
 * by low-frequency noise. Most results are shrunk by 1/64 to 1/128 in domain, so features span
 * tens to hundreds of blocks.
 */
using AccidentalNoise;
using UnityEngine;

public static class NoiseModulesDesert {

    public static NoiseBase SaltGradient(float power = 1) {
        return new NoiseLambda(
            new FractalFBM1DH(
                BasisTypes.SIMPLEX, InterpTypes.LINEAR,
                1, 0.25
            ),
            delegate (NoiseBase s, double x, double y, object[] o) {
                // Maps -1..1 onto 0..1 before the power; a sample of 0 gives 0.5, or 0.25 when
                // power is 2.
                return Mathf.Pow(((float) s.Get(x, y) + 1) / 2, power);
            }
        );
    }

    public static NoiseBase SaltFlats(NoiseBase noisePower, double lerpMix = 0.5, double lerpHigh = 0.5) {
        NoiseBase baseFlats = new AccidentalNoise.Gradient(
            0, 0, 0, 1
        );
        NoiseBase modFlat = null;

        modFlat = new FractalFBM1DH(
            BasisTypes.VALUE, InterpTypes.NONE,
            2, 12
        );

        // (n + 1) / 2 remaps the stepped value noise to 0..1 before it is mixed with the two
        // constants by Lerp.
        modFlat = new Div(
            new Add(
                modFlat,
                new Const(1)
            ),
            new Const(2)
        );

        modFlat = new Lerp(
            new Const(lerpMix),
            modFlat,
            new Const(lerpHigh)
        );

        // Salt is one minus noisePower times its overlay with the stepped mix, so strong
        // noisePower pulls the result down.
        var salt = new Sub(
            new Const(1),
            new Mul(
                new Overlay(
                    noisePower,
                    modFlat
                ),
                noisePower
            )
        );

        return new ScaleDomain(
            new Overlay(
                baseFlats,
                salt
            ),
            1 / 64f
        );
    }

    public static NoiseBase Dunes(NoiseBase scaledNoise, NoiseBase scaledDerivative, NoiseBase scaledGradient, double duneSize = 0.5, double overlayIntensity = 1) {
        return new ScaleDomain(
            new NoiseLambda(
                scaledNoise,
                delegate (NoiseBase s, double x, double y, object[] o) {
                    double c = s.Get(x, y);
                    double d = scaledDerivative.Get(x, y);

                    // A positive derivative scales the height by 1 - d, and a negative one leaves
                    // it alone.
                    if (d > 0) {
                        c *= 1 - d;
                    }

                    c *= duneSize;

                    double _a = scaledGradient.Get(x, y);
                    double _b = 1 - c;

                    _a = _a > 1 ? 1 : _a < 0 ? 0 : _a;
                    _b = _b > 1 ? 1 : _b < 0 ? 0 : _b;

                    // Overlay blend of the gradient a with 1 - c, both clamped to 0..1: a 0.25 and
                    // b 0.6 give 2 × 0.25 × 0.6 = 0.3; a 0.75 and b 0.6 give 1 - 0.5 × 0.4 = 0.8.
                    // overlayIntensity then mixes this result with the plain gradient.
                    var overlay = (_a > 0.5f ? 1 - (1 - 2 * (_a - 0.5)) * (1 - _b) : 2 * _a * _b);
                    return overlay * overlayIntensity + _a * (1 - overlayIntensity);
                }
            ),
            1
        );
    }

    public static NoiseBase DX(NoiseBase noiseBase, double strength = 5) {
        return new NoiseLambda(
            noiseBase,
            delegate (NoiseBase s, double x, double y, object[] o) {
                double a = s.Get(x, y);
                double b = s.Get(x + 1, y);
                a = a < 0 ? 0 : a;
                b = b < 0 ? 0 : b;
                // This is a forward difference after clamping negatives to 0; a 0.2 and b 0.3 at
                // strength 5 give 0.5.
                return (b - a) * strength;
            }
        );
    }

    public static NoiseBase Stripes(NoiseBase dx, NoiseBase original, double stripeIntensity = 10) {
        var low = new ScaleDomain(
            new ScaleDomain(
                new Mul(
                    new FractalFBM(
                        BasisTypes.SIMPLEX, InterpTypes.LINEAR,
                        2, 2.5
                    ),
                    new Const(stripeIntensity)
                ),
                1.0 / 5,
                1
            ),
            1.0 / 128
        );

        // The same low-frequency field offsets dx on both axes, bending the derivative into wavy
        // bands.
        var t = new TranslateDomain(
            dx, low, low
        );

        var grad = new ScaleDomain(
            new AccidentalNoise.Gradient(
                0, 0, 0, 1
            ),
            1.0 / 128
        );


        var n = new Mul(
            t,
            grad
        );

        // The warped bands are multiplied by a vertical gradient, clamped to 0..1, and then used
        // to scale the original noise.
        return new Mul(
            original,
            new Clamp(
                n,
                0, 1
            )
        );
    }

    public static NoiseBase ScaledGradient() {
        return new ScaleDomain(
            new AccidentalNoise.Gradient(
                0, 0, 0, 1
            ),
            1.0 / 128
        );
    }

    public static NoiseBase ScaledDunesNoise(double frequency = 1.25, double min = 0.9, double divide = 2) {
        // The fractal is shifted by min and divided by divide; a sample of 0.1 with the defaults
        // gives (0.1 + 0.9) / 2 = 0.5.
        return new ScaleDomain(
            new Div(
                new Add(
                    new FractalFBM1DH(
                        AccidentalNoise.BasisTypes.SIMPLEX, AccidentalNoise.InterpTypes.CUBIC,
                        1, frequency
                    ),
                    new Const(min)
                ),
                new Const(divide)
            ),
        1.0 / 128
        );
    }

    public static NoiseBase Ore() {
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
        // The ridged noise is thresholded at widthModifier into the constants 1 and 0, which gives
        // thin passages.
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

        // Passages are shifted on one axis by a 0.35-scaled fractal and on the other by zero, then
        // scaled by scale.
        NoiseBase transposed = new ScaleDomain(
            new TranslateDomain(
                pass,
                scaleOffset,
                Const.Zero
            ),
            scale
        );

        // Subtracting from one inverts the passage mask before the 1/128 domain scale.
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

        // A broad 1D fractal, enlarged 96 times, gets white noise at a tenth of its strength as
        // fine jitter.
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
