/*
 * Multiplicative multifractal: each octave contributes a factor (sample·amplitude + 1), with x and
 * y multiplied by Lacunarity between octaves. The product is rescaled by the correction row for
 * the octave count. CalcWeights, called from both constructors, builds the amplitudes and the
 * product bounds behind those rows.
 */
using System;

namespace AccidentalNoise
{
    public class FractalMulti : Fractal
    {
        public FractalMulti(BasisTypes basisType, InterpTypes interpType, int? octaves, double? frequency)
            : base(basisType, interpType, octaves, frequency)
        {
            CalcWeights();
        }

        public FractalMulti(NBTCompound compound) : base(compound)
        {
            CalcWeights();
        }

        private void CalcWeights()
        {
            for (var i = 0; i < MAX_SOURCES; i++)
            {
                m_exparray[i] = Math.Pow(Lacunarity, -i * m_H);
            }

            double max = 1.0, val = 1.0;
            for (var i = 0; i < MAX_SOURCES; i++)
            {
                // max and val are the products of (1 − e) and (1 + e) over octaves 0..i, the
                // results when every sample is −1 or +1. For one octave with e = 1 these are 0 and
                // 2, giving mult 1 and offset −1.
                max *= -1.0 * m_exparray[i] + 1.0;
                val *= 1.0 * m_exparray[i] + 1.0;

                var b = -1.0;
                var oldZero = max;
                var mult = (1.0 - b) / (val - oldZero);
                var offset = b - oldZero * mult;
                m_correct[i, 0] = mult;
                m_correct[i, 1] = offset;
            }
        }

        public override double FractalGet(double x, double y)
        {
            var result = 1.0;
            for (var i = 0; i < Octaves; i++)
            {
                // A sample of 0 leaves the product unchanged, so quiet octaves do not damp the
                // result.
                result *= basisFunctions[i].Get(x, y) * m_exparray[i] + 1.0;

                x *= Lacunarity;
                y *= Lacunarity;
            }

            return result * m_correct[Octaves - 1, 0] + m_correct[Octaves - 1, 1];
        }
    }
}
