namespace AccidentalNoise
{
    /// <summary>
    /// Returns the same value everywhere.
    /// </summary>
    public class Const : NoiseBase
    {
        private const string VALUE = "value";

        /// <summary>
        /// Shared instances: seeding them changes nothing, as a constant has no noise.
        /// </summary>
        public static readonly Const Zero = new Const(0.0);
        public static readonly Const One = new Const(1.0);

        private double value;

        public Const(double value)
        {
            this.value = value;
        }

        public Const(NBTCompound compound)
            : base(compound)
        {
            value = compound.Double(VALUE);
        }

        public override double Get(double x, double y)
        {
            return value;
        }

        public override NBTCompound WriteNBTCompound(NBTCompound compound)
        {
            base.WriteNBTCompound(compound);
            compound.Double(VALUE, value);
            return compound;
        }

        public override NoiseBase[] GetChildren()
        {
            return new NoiseBase[0];
        }
    }
}
