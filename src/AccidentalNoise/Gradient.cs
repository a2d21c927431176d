/*
 * Linear ramp along the direction from (x1, y1) to (x2, y2): Get projects the point onto that
 * segment and returns 0 at the first point and 1 at the second, growing linearly without a clamp
 * beyond either end. The endpoints are kept for serialization, and the direction and squared
 * length are derived once in SetGradient. The module has no children.
 */
namespace AccidentalNoise
{
    public class Gradient : NoiseBase
    {
        private const string X1 = "x1";
        private const string Y1 = "y1";
        private const string X2 = "x2";
        private const string Y2 = "y2";

        private double gx1;
        private double gx2;
        private double gy1;
        private double gy2;

        // cache to speed up calculations
        private double gx;

        private double gy;
        private double vlen;

        public Gradient(double x1, double y1, double x2, double y2)
        {
            SetGradient(x1, y1, x2, y2);
        }

        public Gradient(NBTCompound compound)
            : base(compound)
        {
            var x1 = compound.Double(X1);
            var y1 = compound.Double(Y1);
            var x2 = compound.Double(X2);
            var y2 = compound.Double(Y2);

            SetGradient(x1, y1, x2, y2);
        }

        private void SetGradient(double x1, double y1, double x2, double y2)
        {
            gx1 = x1;
            gy1 = y1;
            gx2 = x2;
            gy2 = y2;

            gx = x2 - x1;
            gy = y2 - y1;

            // The squared length, not the length, is stored, because dividing the dot product by
            // it yields the fraction along the segment directly. If both points coincide it is 0,
            // and Get returns NaN or ±Infinity under double arithmetic.
            vlen = gx * gx + gy * gy;
        }

        public override double Get(double x, double y)
        {
            var px = x - gx1;
            var py = y - gy1;
            var dot = px * gx + py * gy;

            // With (0, 0) to (2, 0), the point (1, 5) gives dot 2 and vlen 4, so the value is 0.5;
            // the perpendicular offset has no effect.
            var v = dot / vlen;

            return v;
        }

        public override NBTCompound WriteNBTCompound(NBTCompound compound)
        {
            base.WriteNBTCompound(compound);
            compound.Double(X1, gx1);
            compound.Double(Y1, gy1);
            compound.Double(X2, gx2);
            compound.Double(Y2, gy2);
            return compound;
        }

        /// <summary>
        /// A leaf module: the recursive seeding and name search stop here.
        /// </summary>
        public override NoiseBase[] GetChildren()
        {
            return new NoiseBase[0];
        }
    }
}
