/*
 * Noise node that produces a radial falloff: 1 at the centre (cx, cy), dropping linearly to 0 at
 * distance rad and staying 0 beyond it. Its radius and centre round-trip through NBT as doubles.
 */
using System;

namespace AccidentalNoise {
    public class Sphere : NoiseBase {

        readonly double cx, cy, cz, rad = 1;

        const string RAD = "rad";
        const string CX = "cx";
        const string CY = "cy";
        const string CZ = "cz";

        public Sphere(double rad, double cx, double cy, double cz) {
            this.rad = rad;
            this.cx = cx;
            this.cy = cy;
            this.cz = cz;
        }

        public Sphere(NBTCompound compound) : base(compound) {
            rad = compound.Double(RAD);
            cx = compound.Double(CX);
            cy = compound.Double(CY);
            cz = compound.Double(CZ);
        }

        public override double Get(double x, double y)
        {
            double dx = x - cx;
            double dy = y - cy;
            double d = Math.Sqrt(dx * dx + dy * dy);
            // Example with rad 2: a distance of 0.5 gives (2 − 0.5)/2 = 0.75, and a distance of 3
            // gives −0.5, which is clamped to 0. With rad 0 the division yields NaN at the centre
            // or −∞ elsewhere, and only the −∞ is clamped.
            double v = (rad - d) / rad;
            if (v < 0) v = 0;
            // With a positive rad, v never exceeds 1 because d ≥ 0. This upper clamp only takes
            // effect when rad is negative.
            if (v > 1) v = 1;
            return v;
        }

        /// <summary>
        /// Writes the base data, then the four doubles under the keys the NBT constructor reads.
        /// </summary>
        public override NBTCompound WriteNBTCompound(NBTCompound compound) {
            base.WriteNBTCompound(compound);
            compound.Double(RAD, rad);
            compound.Double(CX, cx);
            compound.Double(CY, cy);
            compound.Double(CZ, cz);
            return compound;
        }

        public override NoiseBase[] GetChildren() { return new NoiseBase[0]; }
    }
}
