/*
 * Hybrid multifractal: the first octave sets the result and a running weight. Each later octave
 * adds (sample + offset)·amplitude scaled by that weight, and the weight is multiplied by
 * gain·signal and capped at 1. CalcWeights replays the same recurrence with every sample at −1 and
 * at +1 to build min/max bounds, from which each correction row maps the result for that octave
 * count onto [−1, 1].
 */
using System;

namespace AccidentalNoise
{
    public class FractalHybridMulti : Fractal
    {
        public FractalHybridMulti(BasisTypes basisType, InterpTypes interpType, int? octaves, double? frequency)
            : base(basisType, interpType, octaves, frequency)
        {
            CalcWeights();
        }

        public FractalHybridMulti(NBTCompound compound)
            : base(compound)
        {
            CalcWeights();
        }

        private void CalcWeights()
        {
            // These assignments replace any H, gain and offset set by the base constructor. They
            // must come before the amplitude loop, which reads m_H.
            m_H = 0.25;
            m_gain = 1.0;
            m_offset = 0.7;

            for (int i = 0; i < MAX_SOURCES; i++)
            {
                m_exparray[i] = Math.Pow(Lacunarity, -i * m_H);
            }

            double min = m_offset - 1.0, max = m_offset + 1.0;
            var b = -1.0;

            var oldZero = min;
            var val = m_gain * (m_offset - 1.0);
            var max2 = m_gain * (m_offset + 1.0);

            // For one octave the range is [offset−1, offset+1] = [−0.3, 1.7], so mult = 2/2 = 1
            // and offset = −1 − (−0.3) = −0.7, which means row 0 subtracts 0.7.
            var mult = (1.0 - b) / (max - oldZero);
            var offset = b - oldZero * mult;
            m_correct[0, 0] = mult;
            m_correct[0, 1] = offset;

            for (var i = 1; i < MAX_SOURCES; i++)
            {
                // Capping the extreme running weights at 1 mirrors the weight cap in FractalGet,
                // so min and max follow the same path the real result can take.
                if (val > 1.0) val = 1.0;
                if (max2 > 1.0) max2 = 1.0;

                var v = (m_offset - 1.0) * m_exparray[i];
                min += v * val;
                val *= m_gain * v;

                v = (m_offset + 1.0) * m_exparray[i];
                max += v * max2;
                max2 *= m_gain * v;

                mult = (1.0 - b) / (max - min);
                offset = b - min * mult;
                m_correct[i, 0] = mult;
                m_correct[i, 1] = offset;
            }
        }

        public override double FractalGet(double x, double y)
        {
            // The first octave is unweighted and uses amplitude m_exparray[0], which is always 1
            // since Lacunarity^0 = 1.
            var result = basisFunctions[0].Get(x, y) + m_offset;

            var weight = m_gain * result;
            x *= Lacunarity;
            y *= Lacunarity;

            for (var i = 1; i < Octaves; i++)
            {
                // Only the upper bound is enforced, so a negative weight carries into the next
                // octave.
                if (weight > 1.0) weight = 1.0;

                var signal = (basisFunctions[i].Get(x, y) + m_offset) * m_exparray[i];
                result += weight * signal;
                weight *= m_gain * signal;

                x *= Lacunarity;
                y *= Lacunarity;
            }

            // The correction row for Octaves−1 matches the bounds accumulated for exactly that
            // many octaves, so Octaves must lie in 1..MAX_SOURCES.
            return result * m_correct[Octaves - 1, 0] + m_correct[Octaves - 1, 1];
        }
    }
}
