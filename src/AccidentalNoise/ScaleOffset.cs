/*
 * Noise node that maps its source value linearly to src·scale + offset, where scale and offset are
 * themselves noise nodes sampled at the same point. It writes its three children to NBT under
 * fixed keys and reads them back.
 */
using UnityEngine;

namespace AccidentalNoise {
    public class ScaleOffset : NoiseBase {

        const string SRC = "src";
        const string SCALE = "scale";
        const string OFFSET = "offset";

        NoiseBase src, scale, offset;


        public ScaleOffset(NoiseBase src, NoiseBase scale, NoiseBase offset) {
            this.src = src;
            this.scale = scale;
            this.offset = offset;
        }

        /// <summary>
        /// Constant form. With the default offset of 0 and a scale of 2, a source value of 0.3
        /// becomes 0.6.
        /// </summary>
        public ScaleOffset(NoiseBase src, double scale, double offset = 0) : this(src, new Const(scale), new Const(offset)) { }


        public ScaleOffset(NBTCompound compound) : base(compound) {
            src   = GetNBT<NoiseBase>(compound, SRC);
            scale = GetNBT<NoiseBase>(compound, SCALE);
            offset = GetNBT<NoiseBase>(compound, OFFSET);
        }

        public override double Get(double x, double y) {
            // For example, src 0.5 with scale 2 and offset −1 gives 0.
            return src.Get(x, y) * scale.Get(x, y) + offset.Get(x, y);
        }

        /// <summary>
        /// Writes the base fields first, then each child under the same key the NBT constructor
        /// reads.
        /// </summary>
        public override NBTCompound WriteNBTCompound(NBTCompound compound) {
            base.WriteNBTCompound(compound);
            SetNBT(compound, src, SRC);
            SetNBT(compound, scale, SCALE);
            SetNBT(compound, offset, OFFSET);
            return compound;
        }

        public override NoiseBase[] GetChildren() { return new NoiseBase[] { src, scale, offset }; }

    }
}
