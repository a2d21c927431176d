/*
 * Builds two demonstration noise graphs from AccidentalNoise modules. Canyon adds a 2D fractal to
 * a gradient shaped by a 1D fractal, thresholds the sum at 0.5 into the constants 0 and 1,
 * enlarges features 36 times and reads 8 units higher in y. DemoDunes adds a small fractal to a
 * vertical gradient and ripples only the rising parts.
 */
using AccidentalNoise;
using UnityEngine;

public static class NoiseModulesDemo {

    public static NoiseBase Canyon() {
        NoiseBase fractalTop = new ScaleOffset(
            new FractalFBM(
                AccidentalNoise.BasisTypes.SIMPLEX, AccidentalNoise.InterpTypes.CUBIC,
                3, 1
            ),
            0.2,
            0
        );

        NoiseBase fractalBase = new AccidentalNoise.FractalFBM1DH(
            AccidentalNoise.BasisTypes.SIMPLEX, AccidentalNoise.InterpTypes.CUBIC,
            2, 0.7
        );

        NoiseBase fractalExtra = new AccidentalNoise.FractalFBM1DH(
            AccidentalNoise.BasisTypes.SIMPLEX, AccidentalNoise.InterpTypes.CUBIC,
            1, 0.85
        );

        NoiseBase fractal = new AccidentalNoise.GradientAdvanced(
            0, 0, 0, 1,
            (double v, double n) => (v <= 0 ? v : v * 1.9 * (1 + Mathf.Max(0f, (float) n))),
            fractalExtra
        );

        return new NoiseLambda(
            new ScaleDomain(
                new Select(
                    new Add(fractalTop, fractal), 0, 1, 0.5
                ),
                1.0 / 36
            ),
            delegate (NoiseBase s, double x, double y, object[] o) {
                return s.Get(x, y + 8);
            }
        );
    }

    public static NoiseBase DemoDunes(
        double duneLength, float waveFreq, float waveStr
    ) {
        NoiseBase baseDunes = new ScaleOffset(
            new FractalFBM(
                AccidentalNoise.BasisTypes.SIMPLEX, AccidentalNoise.InterpTypes.CUBIC,
                1, 1
            ),
            1.0 / 4
        );

        NoiseBase baseFlats = new AccidentalNoise.Gradient(
            0, 0, 0, 1
        );

        NoiseBase layered = new NoiseLambda(
            new Add(
                baseDunes,
                baseFlats
            ),
            delegate (NoiseBase s, double x, double y, object[] o) {
                double up = s.Get(x - 1, y);
                double sa = s.Get(x, y);
                // v is the rise from the left neighbour, clamped at 0, and the return value works
                // out to sa plus v times the ripple. With a left sample of 0.3 and sa 0.5, this
                // gives 0.5 + 0.2 × ripple, and flat or falling slopes get no ripple.
                double v = sa - up;
                v = v < 0 ? 0 : v;

                up = sa;

                sa += Mathf.Pow(
                    Mathf.Abs(
                        Mathf.Sin(
                            ((float) x + (0.75f + (float) sa * 0.25f)) * waveFreq
                        )
                    ), 2
                ) * waveStr * Mathf.Clamp01((float) sa / 0.65f);

                return sa * v + up * (1 - v);
            }
        );

        return new ScaleDomain(
            layered, 1.0 / 24
        );
    }

}
