/*
 * Produces one octave of 2D noise from a seed and a point. SetSeed draws four values from the
 * shared LCG, and Get turns the point by the drawn angle and shifts it by the drawn offsets before
 * evaluating value, gradient, their average, or simplex noise, then clamps the result. Every kind
 * reads cell corners through Hash, which mixes integer coordinates with hashSeed, so the same seed
 * and point always give the same value. White noise skips the domain transform and hashes the raw
 * bits of the coordinates instead.
 */
using System;

namespace AccidentalNoise
{
    /// <summary>
    /// One octave of basis noise in [-1, 1]. The seed picks the lattice hash and a rotation and
    /// offset of the domain, so octaves with different seeds do not line up on the lattice.
    /// Simplex and white noise ignore the interpolation type.
    /// </summary>
    public class BasisFunction
    {
        /// <summary>
        /// Sixteen unit gradient directions, spaced evenly around the circle 22.5 degrees apart.
        /// </summary>
        private const int GRADIENTS = 16;
        private static readonly double[] gradX = new double[GRADIENTS];
        private static readonly double[] gradY = new double[GRADIENTS];

        /// <summary>
        /// Skew and unskew factors of the 2D simplex grid, about 0.366 and 0.211.
        /// </summary>
        private static readonly double F2 = 0.5 * (Math.Sqrt(3.0) - 1.0);
        private static readonly double G2 = (3.0 - Math.Sqrt(3.0)) / 6.0;

        // The three unit-gradient kernels sum to at most about 1/99, so this brings simplex to -1..1.
        private const double SIMPLEX_SCALE = 99.0;

        private readonly BasisTypes basisType;
        private readonly InterpTypes interpType;

        private uint hashSeed;
        /// <summary>
        /// cos starts at 1 and sin at 0, an identity rotation, but the constructor always calls
        /// SetSeed, which replaces them.
        /// </summary>
        private double cos = 1.0, sin, offsetX, offsetY;

        static BasisFunction()
        {
            for (var i = 0; i < GRADIENTS; i++)
            {
                gradX[i] = Math.Cos(i * 2.0 * Math.PI / GRADIENTS);
                gradY[i] = Math.Sin(i * 2.0 * Math.PI / GRADIENTS);
            }
        }

        public BasisFunction(BasisTypes basisType, InterpTypes interpType)
        {
            this.basisType = basisType;
            this.interpType = interpType;
            SetSeed(0);
        }

        /// <summary>
        /// Reseeds the shared LCG, so it resets any sequence drawn from it before.
        /// </summary>
        public void SetSeed(uint seed)
        {
            LCG.SetSeed(seed);
            // The draws come in a fixed order, hash seed, angle, x offset, y offset; reordering
            // them changes every seeded output.
            hashSeed = LCG.Get();
            var angle = LCG.get01() * 2.0 * Math.PI;
            cos = Math.Cos(angle);
            sin = Math.Sin(angle);
            offsetX = LCG.get01() * 256.0;
            offsetY = LCG.get01() * 256.0;
        }

        public double Get(double x, double y)
        {
            double v;
            if (basisType == BasisTypes.WHITE)
            {
                // Each coordinate's 64 bits fold to 32 by XOR of the high and low halves, so any
                // change in a coordinate, even within a cell, gives an unrelated value; the seed
                // still enters through hashSeed.
                var bx = BitConverter.DoubleToInt64Bits(x);
                var by = BitConverter.DoubleToInt64Bits(y);
                v = ToSigned(Hash((int)(bx ^ (bx >> 32)), (int)(by ^ (by >> 32))));
            }
            else
            {
                // Rotation by the seeded angle, then the seeded offset.
                var rx = x * cos - y * sin + offsetX;
                var ry = x * sin + y * cos + offsetY;
                switch (basisType)
                {
                    case BasisTypes.VALUE:
                        v = Lattice(rx, ry, false);
                        break;
                    case BasisTypes.GRADIENT:
                        v = Lattice(rx, ry, true);
                        break;
                    case BasisTypes.GRADVAL:
                        v = (Lattice(rx, ry, false) + Lattice(rx, ry, true)) / 2.0;
                        break;
                    default:
                        v = Simplex(rx, ry);
                        break;
                }
            }

            // Clamping keeps every kind within -1..1 where scaled simplex or gradient sums would
            // overshoot.
            return NoiseBase.Clamp(v, -1.0, 1.0);
        }

        /// <summary>
        /// NONE returns 0, so the lattice takes the lower corner's value across the whole cell,
        /// giving a stepped picture; CUBIC maps 0.25 to 0.15625.
        /// </summary>
        private double Blend(double t)
        {
            switch (interpType)
            {
                case InterpTypes.NONE:
                    return 0.0;
                case InterpTypes.LINEAR:
                    return t;
                case InterpTypes.CUBIC:
                    return t * t * (3.0 - 2.0 * t);
                default:
                    return NoiseBase.Quintic_Blend(t);
            }
        }

        /// <summary>
        /// Blends the four surrounding lattice corners: random values, or dot products of random
        /// unit gradients scaled by sqrt(2) so the gradient range reaches -1..1.
        /// </summary>
        private double Lattice(double x, double y, bool gradient)
        {
            // Floor before the cast keeps negatives in the lower cell: x -0.3 gives x0 -1 and fx
            // 0.7.
            var x0 = (int)Math.Floor(x);
            var y0 = (int)Math.Floor(y);
            var fx = x - x0;
            var fy = y - y0;
            var sx = Blend(fx);
            var sy = Blend(fy);

            var v00 = Corner(x0, y0, fx, fy, gradient);
            var v10 = Corner(x0 + 1, y0, fx - 1.0, fy, gradient);
            var v01 = Corner(x0, y0 + 1, fx, fy - 1.0, gradient);
            var v11 = Corner(x0 + 1, y0 + 1, fx - 1.0, fy - 1.0, gradient);

            // Bilinear: blend along x on both rows, then between the rows along y.
            return NoiseBase.Lerp(sy, NoiseBase.Lerp(sx, v00, v10), NoiseBase.Lerp(sx, v01, v11));
        }

        private double Corner(int ix, int iy, double dx, double dy, bool gradient)
        {
            var h = Hash(ix, iy);
            if (!gradient)
            {
                return ToSigned(h);
            }
            // The hash picks one of the sixteen directions, dotted with the point's offset from
            // that corner.
            var g = h % GRADIENTS;
            return (gradX[g] * dx + gradY[g] * dy) * Math.Sqrt(2.0);
        }

        private double Simplex(double x, double y)
        {
            // Skews the point to find the cell (i, j), unskews back to get the offset from its
            // first corner, and x0 > y0 chooses the lower triangle, whose middle corner steps
            // along x first.
            var s = (x + y) * F2;
            var i = (int)Math.Floor(x + s);
            var j = (int)Math.Floor(y + s);
            var t = (i + j) * G2;
            var x0 = x - (i - t);
            var y0 = y - (j - t);
            var i1 = x0 > y0 ? 1 : 0;
            var j1 = 1 - i1;

            var n = SimplexCorner(i, j, x0, y0)
                    + SimplexCorner(i + i1, j + j1, x0 - i1 + G2, y0 - j1 + G2)
                    + SimplexCorner(i + 1, j + 1, x0 - 1.0 + 2.0 * G2, y0 - 1.0 + 2.0 * G2);
            return n * SIMPLEX_SCALE;
        }

        private double SimplexCorner(int ix, int iy, double dx, double dy)
        {
            // Each corner contributes only within squared distance 0.5, weighted by (0.5 - d²) to
            // the fourth power times the gradient dot.
            var t = 0.5 - dx * dx - dy * dy;
            if (t <= 0.0)
            {
                return 0.0;
            }
            t *= t;
            var g = Hash(ix, iy) % GRADIENTS;
            return t * t * (gradX[g] * dx + gradY[g] * dy);
        }

        private uint Hash(int x, int y)
        {
            // x is mixed with the seed before y is added and mixed again, so (x, y) and (y, x)
            // usually hash differently; uint arithmetic wraps, and negative coordinates cast to
            // large unsigned values.
            var h = Mix(hashSeed + (uint)x * 0x27D4EB2Du);
            return Mix(h + (uint)y * 0x165667B1u);
        }

        private static uint Mix(uint h)
        {
            // Alternating xor-shifts and multiplies spread each input bit across the whole result.
            h ^= h >> 15;
            h *= 0x85EBCA6Bu;
            h ^= h >> 13;
            h *= 0xC2B2AE35u;
            h ^= h >> 16;
            return h;
        }

        private static double ToSigned(uint h)
        {
            // Maps 0 to -1 and uint.MaxValue to 1, linearly between.
            return h / (double)uint.MaxValue * 2.0 - 1.0;
        }
    }
}
