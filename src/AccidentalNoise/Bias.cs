namespace AccidentalNoise
{
    /// <summary>
    /// Shapes src through NoiseBase.Bias, reading the bias amount from a module at each point.
    /// </summary>
    public class Bias : NoiseBase
    {
        private const string SRC = "src";
        private const string BIAS = "bias";

        private NoiseBase src = null;
        private NoiseBase bias = null;

        public Bias(NoiseBase src, NoiseBase bias)
        {
            this.src = src;
            this.bias = bias;
        }

        /// <summary>
        /// A fixed bias is wrapped in a Const module so it goes through the same child, save and
        /// seed paths.
        /// </summary>
        public Bias(NoiseBase src, double bias)
            : this(src, new Const(bias))
        {
        }

        public Bias(NBTCompound compound)
            : base(compound)
        {
            src = GetNBT(compound, SRC);
            bias = GetNBT(compound, BIAS);
        }

        public override double Get(double x, double y)
        {
            var v = src.Get(x, y);
            // A bias of 0.5 leaves the value unchanged.
            return NoiseBase.Bias(bias.Get(x, y), v);
        }

        public override NBTCompound WriteNBTCompound(NBTCompound compound)
        {
            base.WriteNBTCompound(compound);
            SetNBT(compound, src, SRC);
            SetNBT(compound, bias, BIAS);
            return compound;
        }

        public override NoiseBase[] GetChildren()
        {
            return new[]
            {
                src, bias
            };
        }
    }
}
