/*
 * Noise node that chooses between two child nodes at each point. It compares a control value with
 * a threshold value and returns the low node's value when the control is below the threshold, and
 * the high node's value otherwise. Plain numbers are wrapped in Const, so all four inputs are
 * nodes, and all four are serialized to NBT under fixed keys.
 */
namespace AccidentalNoise {
    public class Select : NoiseBase {

        const string CTRL   = "ctrl";
        const string LOW    = "low";
        const string HIGH   = "high";
        const string THRESH = "thresh";

        NoiseBase ctrl, low, high, thresh;

        public Select(NoiseBase ctrl, NoiseBase low, NoiseBase high, NoiseBase thresh) {
            this.ctrl = ctrl;
            this.low = low;
            this.high = high;
            this.thresh = thresh;
        }

        /// <summary>
        /// With the default threshold of 0.5 and constants low 0 and high 1, the result is a hard
        /// step: control 0.49 gives 0 and control 0.5 gives 1.
        /// </summary>
        public Select(NoiseBase ctrlSrc, NoiseBase low, NoiseBase high, double thresh = 0.5) : this(ctrlSrc, low, high, new Const(thresh)) { }
        public Select(NoiseBase ctrlSrc, double low, double high, double thresh = 0.5) : this(ctrlSrc, new Const(low), new Const(high), new Const(thresh)) { }

        public Select(NBTCompound compound) : base(compound) {
            ctrl   = GetNBT<NoiseBase>(compound, CTRL);
            low    = GetNBT<NoiseBase>(compound, LOW);
            high   = GetNBT<NoiseBase>(compound, HIGH);
            thresh = GetNBT<NoiseBase>(compound, THRESH);
        }

        /// <summary>
        /// When increment is set, all four children get the same seed, including whichever branch a
        /// given point does not pick.
        /// </summary>
        public override void SetSeed(uint seed, bool increment) {
            Seed = seed;
            if (increment) {
                foreach (var child in GetChildren())
                    child.SetSeed(seed, true);
            }
        }

        public override double Get(double x, double y) {

            NoiseBase result;
            //evaluate thresh, ctrl, both and return result of low or high
            result = ctrl.Get(x, y) < thresh.Get(x, y) ? low : high; 

            // Only the chosen branch is sampled, so the other node is not evaluated at this point.
            // A tie, where control equals threshold, goes to high.
            return result.Get(x, y);
        }

        public override NBTCompound WriteNBTCompound(NBTCompound compound) {
            base.WriteNBTCompound(compound);
            SetNBT(compound, ctrl  , CTRL);
            SetNBT(compound, low   , LOW);
            SetNBT(compound, high  , HIGH);
            SetNBT(compound, thresh, THRESH);
            return compound;
        }

        public override NoiseBase[] GetChildren() { return new NoiseBase[] { ctrl, low, high, thresh }; }

    }
}
