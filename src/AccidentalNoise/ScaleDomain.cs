/*
 * Noise node that multiplies the input coordinates by factors read from two child nodes before
 * sampling its source. Factors above 1 compress the pattern and factors below 1 stretch it. It can
 * be rebuilt from an NBT compound and written back to one under fixed keys, and seeding can
 * cascade to its three children.
 */
namespace AccidentalNoise {
    public class ScaleDomain : NoiseBase {

        /// <summary>
        /// The NBT constructor and WriteNBTCompound both use these keys, and they must match for a
        /// round trip to restore the same children.
        /// </summary>
        const string SRC = "src";
        const string SX = "sx";
        const string SY = "sy";

        NoiseBase src, sx, sy;

        public ScaleDomain(NoiseBase src, NoiseBase sx, NoiseBase sy) {
            this.src = src;
            this.sx = sx;
            this.sy = sy;
        }

        public ScaleDomain(NBTCompound compound) : base(compound) {
            src = GetNBT<NoiseBase>(compound, SRC);
            sx  = GetNBT<NoiseBase>(compound, SX);
            sy  = GetNBT<NoiseBase>(compound, SY);
        }

        public ScaleDomain(NoiseBase src, double sx = 1, double sy = 1) : this(src, new Const(sx), new Const(sy)) { }

        /// <summary>
        /// Uniform scaling: the same factor applies to both axes.
        /// </summary>
        public ScaleDomain(NoiseBase src,  double s) : this(src, s, s) {}

        /// <summary>
        /// Stores the seed. When increment is set, it passes the same seed to src, sx and sy, each
        /// with increment true.
        /// </summary>
        public override void SetSeed(uint seed, bool increment) {
            Seed = seed;
            if (increment) {
                foreach (var child in GetChildren())
                    child.SetSeed(seed, true);
            }
        }

        public override double Get(double x, double y) {
            // The factors are evaluated at the unscaled point. For example, sx = 2 turns a query
            // at x = 3 into a sample of src at x = 6.
            return src.Get(x * sx.Get(x, y), y * sy.Get(x, y));
        }

        public override NBTCompound WriteNBTCompound(NBTCompound compound) {
            base.WriteNBTCompound(compound);
            SetNBT(compound, src, SRC);
            SetNBT(compound, sx, SX);
            SetNBT(compound, sy, SY);
            return compound;
        }

        public override NoiseBase[] GetChildren() { return new NoiseBase[] { src, sx, sy }; }

    }
}
