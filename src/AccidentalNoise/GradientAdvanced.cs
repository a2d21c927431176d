/*
 * Linear ramp from (x1, y1) to (x2, y2), as in Gradient, whose raw projection is passed with an
 * optional noise value through a caller-supplied operation. The point is projected onto the
 * segment, divided by the squared length, and then given to the operation with the noise module's
 * value, or 1 when there is none. Only the endpoints are serialized, so a loaded instance uses an
 * identity operation with no noise module.
 */
namespace AccidentalNoise
{
    public class GradientAdvanced : NoiseBase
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

        /// <summary>
        /// Receives the raw gradient value and the noise value, and its return value is the
        /// module's output.
        /// </summary>
        private TwoDoublesToDouble gradientOperation;
        /// <summary>
        /// Optional; when null, the operation receives 1 as its noise argument.
        /// </summary>
        private NoiseBase gradientOperationNoise;

        public GradientAdvanced(double x1, double y1, double x2, double y2, TwoDoublesToDouble gradientOperation)
        {
            this.gradientOperation = gradientOperation;
            SetGradient(x1, y1, x2, y2);
        }

        public GradientAdvanced(double x1, double y1, double x2, double y2, TwoDoublesToDouble gradientOperation, NoiseBase gradientOperationNoise)
        {
            this.gradientOperation = gradientOperation;
            this.gradientOperationNoise = gradientOperationNoise;
            SetGradient(x1, y1, x2, y2);
        }

        public GradientAdvanced(NBTCompound compound)
            : base(compound)
        {
            var x1 = compound.Double(X1);
            var y1 = compound.Double(Y1);
            var x2 = compound.Double(X2);
            var y2 = compound.Double(Y2);

            // No operation is stored in the compound, so loading falls back to returning the
            // gradient value unchanged.
            gradientOperation = (v, n) => v;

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

            // A value of 0 (coincident endpoints) makes the division in Get produce NaN or
            // ±Infinity before the operation runs.
            vlen = gx * gx + gy * gy;
        }

        public override double Get(double x, double y)
        {
            var px = x - gx1;
            var py = y - gy1;
            var dot = px * gx + py * gy;

            var v = dot / vlen;

            // The default of 1 lets an operation such as multiplication leave the gradient
            // unchanged when no noise module is set.
            double noise = gradientOperationNoise == null ? 1 : gradientOperationNoise.Get(x, y);

            return gradientOperation(v, noise);
        }

        /// <summary>
        /// Only the four endpoints are written; the operation and noise module are not part of the
        /// saved form.
        /// </summary>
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
        /// The noise module is exposed only when present, so SetSeed and FindByName reach it
        /// without meeting a null child.
        /// </summary>
        public override NoiseBase[] GetChildren()
        {
            if (gradientOperationNoise == null) return new NoiseBase[0];
            return new[] { gradientOperationNoise };
        }
    }
}
