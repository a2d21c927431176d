/*
 * Ridged multifractal: each octave folds its sample to 1 − |s| and adds it times a weight times
 * the amplitude. The next weight is that folded sample times gain, kept in 0..1, so ridges in
 * coarse octaves let finer detail through. CalcWeights fixes H, gain and offset, then builds the
 * amplitude and correction tables used at the end of FractalGet.
 */
using System;

namespace AccidentalNoise
{
    public class FractalRidgedMulti : Fractal
    {
        public FractalRidgedMulti(BasisTypes basisType, InterpTypes interpType, int? octaves, double? frequency)
            : base(basisType, interpType, octaves, frequency)
        {
            CalcWeights();
        }

        public FractalRidgedMulti(NBTCompound compound)
            : base(compound)
        {
            CalcWeights();
        }

        private void CalcWeights()
        {
            // These overwrite any H, gain and offset from the base constructor, and must precede
            // the amplitude loop, which reads m_H.
            m_H = 0.9;
            m_gain = 2.0;
            m_offset = 1.0;

            for (var i = 0; i < MAX_SOURCES; i++)
            {
                m_exparray[i] = Math.Pow(Lacunarity, -i * m_H);
            }

            double max = 0.0, val = 0.0;

            for (var i = 0; i < MAX_SOURCES; i++)
            {
                // With m_offset 1 this term is 0, so max stays 0 while val is the amplitude sum S;
                // each row then has mult 2/S and offset −1, mapping [0, S] onto [−1, 1]. For one
                // octave (S = 1), a result of 0.5 maps to 0.
                max += (m_offset - 1.0) * (m_offset - 1.0) * m_exparray[i];
                val += m_offset * m_offset * m_exparray[i];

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
            var result = 0.0;
            var weight = 1.0;

            for (uint i = 0; i < Octaves; i++)
            {
                var sample = basisFunctions[i].Get(x, y);
                // The folded value peaks at 1 where the basis sample crosses 0, which forms sharp
                // ridges, and falls to 0 where |s| is 1.
                sample = 1.0 - Math.Abs(sample);
                result += weight * sample * m_exparray[i];

                // The next octave's weight is this sample scaled by gain, kept within 0..1.
                weight = Math.Max(0.0, Math.Min(1.0, sample * m_gain));

                x *= Lacunarity;
                y *= Lacunarity;
            }

            return result * m_correct[Octaves - 1, 0] + m_correct[Octaves - 1, 1];
        }
    }
}
