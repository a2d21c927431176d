/*
 * Noise node that shifts the sampling point by offsets read from two child nodes before querying
 * its source, so the pattern moves by the negative of those offsets. Its three children round-trip
 * through NBT under fixed keys.
 */
namespace AccidentalNoise {
    public class TranslateDomain : NoiseBase {

        const string SRC = "src";
        const string TX = "tx";
        const string TY = "ty";


        NoiseBase src, tx, ty;

        public TranslateDomain(NoiseBase src, NoiseBase tx, NoiseBase ty) {
            this.src = src;
            this.tx = tx;
            this.ty = ty;
        }

        /// <summary>
        /// The defaults shift by 1 on each axis rather than 0, so TranslateDomain(src) samples src
        /// at (x + 1, y + 1).
        /// </summary>
        public TranslateDomain(NoiseBase source, double translateX = 1, double translateY = 1) : this(source, new Const(translateX), new Const(translateY)) { }

        public TranslateDomain(NBTCompound compound) : base(compound) {
            src   = GetNBT<NoiseBase>(compound, SRC);
            tx = GetNBT<NoiseBase>(compound, TX);
            ty = GetNBT<NoiseBase>(compound, TY);
        }


        public override double Get(double x, double y) {
            // The offsets are sampled at the untranslated point. For example, tx = 5 turns a query
            // at x = 2 into a sample of src at x = 7.
            return src.Get(x + tx.Get(x, y), y + ty.Get(x, y));
        }

        public override NBTCompound WriteNBTCompound(NBTCompound compound) {
            base.WriteNBTCompound(compound);
            SetNBT(compound, src, SRC);
            SetNBT(compound, tx, TX);
            SetNBT(compound, ty, TY);
            return compound;
        }

        public override NoiseBase[] GetChildren() { return new NoiseBase[] { src, tx, ty }; }
    }
}
