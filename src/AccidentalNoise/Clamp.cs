namespace AccidentalNoise
{
    /// <summary>
    /// Limits src to the range low..high, reading both bounds from modules at each point.
    /// </summary>
    public class Clamp : NoiseBase
    {
        private const string SRC = "src";
        private const string LOW = "low";
        private const string HIGH = "high";

        private NoiseBase src = null;
        private NoiseBase low = null;
        private NoiseBase high = null;

        public Clamp(NoiseBase src, NoiseBase low, NoiseBase high)
        {
            this.src = src;
            this.low = low;
            this.high = high;
        }

        /// <summary>
        /// Fixed bounds are wrapped in Const modules so they go through the same child, save and
        /// seed paths.
        /// </summary>
        public Clamp(NoiseBase src, double low, double high)
            : this(src, new Const(low), new Const(high))
        {
        }

        public Clamp(NBTCompound compound)
            : base(compound)
        {
            src = GetNBT(compound, SRC);
            low = GetNBT(compound, LOW);
            high = GetNBT(compound, HIGH);
        }

        public override double Get(double x, double y)
        {
            var v = src.Get(x, y);
            return NoiseBase.Clamp(v, low.Get(x, y), high.Get(x, y));
        }

        public override NBTCompound WriteNBTCompound(NBTCompound compound)
        {
            base.WriteNBTCompound(compound);
            SetNBT(compound, src, SRC);
            SetNBT(compound, low, LOW);
            SetNBT(compound, high, HIGH);
            return compound;
        }

        public override NoiseBase[] GetChildren()
        {
            return new[]
            {
                src, low, high
            };
        }
    }
}
