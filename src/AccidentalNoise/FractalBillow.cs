/*
 * Billow fractal: each octave's basis sample is folded by 2·|s|−1 and weighted by its amplitude,
 * and x and y are multiplied by Lacunarity after every octave. The sum is shifted by 0.5 and
 * rescaled with the correction row for the current octave count. Both constructors call
 * CalcWeights after the base constructor, so the amplitude and correction tables exist before
 * FractalGet reads them.
 */
using System;

namespace AccidentalNoise
{
    public class FractalBillow : Fractal
    {
        public FractalBillow(BasisTypes basisType, InterpTypes interpType, int? octaves, double? frequency)
            : base(basisType, interpType, octaves, frequency)
        {
            CalcWeights();
        }

        public FractalBillow(NBTCompound compound) : base(compound)
        {
            CalcWeights();
        }

        private void CalcWeights()
        {
            double max, val;
            for (var i = 0; i < MAX_SOURCES; i++)
            {
                // Octave i gets amplitude Lacunarity^(−i·m_H); for example, Lacunarity 2 and m_H 1
                // give 1, 0.5, 0.25, and so on.
                m_exparray[i] = Math.Pow(Lacunarity, -i * m_H);
            }

            max = 0.0;
            val = 0.0;

            for (var i = 0; i < MAX_SOURCES; i++)
            {
                max += -1.0 * m_exparray[i];
                val += 1.0 * m_exparray[i];

                var b = -1.0;
                var oldZero = max;
                // With S as the running amplitude sum, max is −S and val is S, so mult = 2/(2S) =
                // 1/S and offset = −1 + S/S = 0. Row i therefore scales [−S, S] onto [−1, 1]; for
                // amplitudes 1 and 0.5, row 1 holds mult 1/1.5 and offset 0.
                var mult = (1.0 - b) / (val - oldZero);
                var offset = b - oldZero * mult;
                m_correct[i, 0] = mult;
                m_correct[i, 1] = offset;
            }
        }

        public override double FractalGet(double x, double y)
        {
            var result = 0.0;
            {
                double sample;
                for (uint i = 0; i < Octaves; i++)
                {
                    sample = basisFunctions[i].Get(x, y);
                    sample = 2.0 * Math.Abs(sample) - 1.0;
                    result += sample * m_exparray[i];
                    x *= Lacunarity;
                    y *= Lacunarity;
                }
            }

            result += 0.5;

            // Only the row for Octaves−1 is read, and CalcWeights fills rows 0 to MAX_SOURCES−1,
            // so Octaves must lie in 1..MAX_SOURCES.
            return result * 
                   m_correct[Octaves - 1, 0] + 
                   m_correct[Octaves - 1, 1];
        }
    }
}
