/*
 * Fractional Brownian motion over two axes: FractalGet adds one basis sample per octave, weights
 * octave i by m_exparray[i], and multiplies x and y by Lacunarity between octaves. It returns the
 * weighted sum directly. Both constructors run CalcWeights, so the amplitude table is ready before
 * the first FractalGet call.
 */
using System;

namespace AccidentalNoise
{
    public class FractalFBM : Fractal
    {
        public FractalFBM(BasisTypes basisType, InterpTypes interpType, int? octaves, double? frequency)
            : base(basisType, interpType, octaves, frequency)
        {
            CalcWeights();
        }

        public FractalFBM(NBTCompound compound) : base(compound)
        {
            CalcWeights();
        }

        private void CalcWeights()
        {
            for (var i = 0; i < MAX_SOURCES; i++)
            {
                // Amplitudes fall geometrically, as Lacunarity^(−i·m_H); a larger m_H makes higher
                // octaves fade faster.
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
            double sample = 0.0;

            for (var i = 0; i < Octaves; i++)
            {
                sample = basisFunctions[i].Get(x, y);
                // With Lacunarity 2 and m_H 1, three octaves return s0 + 0.5·s1 + 0.25·s2, where
                // each s is sampled at doubled coordinates.
                sample *= m_exparray[i];
                result += sample;
                x *= Lacunarity;
                y *= Lacunarity;
            }

            return result;
        }

        /// <summary>
        /// Only the base fields are written. The weight tables are not stored, and the compound
        /// constructor rebuilds them through CalcWeights.
        /// </summary>
        public override NBTCompound WriteNBTCompound(NBTCompound compound)
        {
            base.WriteNBTCompound(compound);
            return compound;
        }
    }
}
