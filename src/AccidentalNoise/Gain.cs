/*
 * Reshapes a source module's value with a gain curve whose strength comes from a second module,
 * both evaluated at the same point. Both modules are exposed as children, so seeding and name
 * searches reach them, and each is stored in its own named sub-compound.
 */
namespace AccidentalNoise
{
    public class Gain : NoiseBase
    {
        private const string SRC = "src";
        private const string GAIN = "gain";

        private NoiseBase src = null;
        private NoiseBase gain = null;

        public Gain(NoiseBase src, NoiseBase gain)
        {
            this.src = src;
            this.gain = gain;
        }

        /// <summary>
        /// A constant gain is wrapped in a Const module so Get can treat both forms alike.
        /// </summary>
        public Gain(NoiseBase src, double gain)
            : this(src, new Const(gain))
        {
        }

        public Gain(NBTCompound compound)
            : base(compound)
        {
            src = GetNBT(compound, SRC);
            gain = GetNBT(compound, GAIN);
        }

        public override double Get(double x, double y)
        {
            var v = src.Get(x, y);
            // The gain value is the curve parameter and the source value is the input; a gain of
            // 0.5 returns the source unchanged, for example a source of 0.25 gives 0.25.
            return NoiseBase.Gain(gain.Get(x, y), v);
        }

        public override NBTCompound WriteNBTCompound(NBTCompound compound)
        {
            base.WriteNBTCompound(compound);
            SetNBT(compound, src, SRC);
            SetNBT(compound, gain, GAIN);
            return compound;
        }

        public override NoiseBase[] GetChildren()
        {
            return new[]
            {
                src, gain
            };
        }
    }
}
