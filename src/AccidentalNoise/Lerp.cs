/*
 * Blends two modules by a third: the mix value at the point selects low at or below 0, high at or
 * above 1, and a linear interpolation between them in between. All three are children for seeding
 * and lookup, and each is saved in its own sub-compound.
 */
namespace AccidentalNoise
{
    public class Lerp : NoiseBase
    {
        private const string MIX = "mix";
        private const string LOW = "low";
        private const string HIGH = "high";

        private NoiseBase mix;
        private NoiseBase low;
        private NoiseBase high;

        public Lerp(NoiseBase mix, NoiseBase low, NoiseBase high)
        {
            this.mix = mix;
            this.low = low;
            this.high = high;
        }

        public Lerp(NBTCompound compound)
            : base(compound)
        {
            mix = GetNBT(compound, MIX);
            low = GetNBT(compound, LOW);
            high = GetNBT(compound, HIGH);
        }

        public override double Get(double x, double y)
        {
            var v_mix = mix.Get(x, y);

            // Outside 0..1 only one of low and high is evaluated, which skips the other module's
            // cost and clamps the blend.
            if (v_mix <= 0.0)
            {
                return low.Get(x, y);
            }

            if (v_mix >= 1.0)
            {
                return high.Get(x, y);
            }

            var v_low = low.Get(x, y);
            var v_high = high.Get(x, y);

            // With mix 0.25, low 2 and high 6 this returns 2 + 4·0.25 = 3.
            return v_low + (v_high - v_low) * v_mix;
        }

        public override NBTCompound WriteNBTCompound(NBTCompound compound)
        {
            base.WriteNBTCompound(compound);
            SetNBT(compound, mix, MIX);
            SetNBT(compound, low, LOW);
            SetNBT(compound, high, HIGH);
            return compound;
        }

        public override NoiseBase[] GetChildren()
        {
            return new[] { mix, low, high };
        }
    }
}
