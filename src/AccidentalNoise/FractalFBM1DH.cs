/*
 * One-dimensional FBM along x: each octave samples its basis at (x, 0), ignoring the incoming y,
 * and only x is multiplied by Lacunarity between octaves. Octave i is weighted by
 * Lacunarity^(−i·m_H), and the sum is returned directly. Both constructors call CalcWeights so the
 * amplitude table exists before sampling.
 */
using System;

namespace AccidentalNoise
{
    public class FractalFBM1DH : Fractal
    {
        public FractalFBM1DH(BasisTypes basisType, InterpTypes interpType, int? octaves, double? frequency)
            : base(basisType, interpType, octaves, frequency)
        {
            CalcWeights();
        }

        public FractalFBM1DH(NBTCompound compound)
            : base(compound)
        {
            CalcWeights();
        }

        private void CalcWeights()
        {
            for (var i = 0; i < MAX_SOURCES; i++)
            {
                // Octave i's amplitude is Lacunarity^(−i·m_H); with Lacunarity 2 and m_H 1 the
                // amplitudes are 1, 0.5, 0.25.
                m_exparray[i] = Math.Pow(Lacunarity, -i * m_H);
            }

            var max = 0.0;
            var val = 0.0;

            for (var i = 0; i < MAX_SOURCES; i++)
            {
                max += -1.0 * m_exparray[i];
                val += 1.0 * m_exparray[i];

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
            {
                double sample;
                var i = 0;
                for (; i < Octaves; i++)
                {
                    // The y argument is fixed at 0, so every point with the same x gives the same
                    // value, which yields bands that vary only along x.
                    sample = basisFunctions[i].Get(x, 0.0) * m_exparray[i];
                    result += sample;
                    x *= Lacunarity;
                }
            }

            return result;
        }

        /// <summary>
        /// Only the base fields are saved; the amplitude and correction tables are rebuilt by
        /// CalcWeights when loaded.
        /// </summary>
        public override NBTCompound WriteNBTCompound(NBTCompound compound)
        {
            base.WriteNBTCompound(compound);
            return compound;
        }
    }
}
