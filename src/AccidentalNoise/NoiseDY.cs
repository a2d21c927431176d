/*
 * Noise node that gives a backward difference of its source along y: the source at (x, y) minus
 * the source at (x, y − o), where o comes from the offset node.
 */
using UnityEngine;



namespace AccidentalNoise {
    public class NoiseDY :  NoiseBase {
        NoiseBase src, offset;

        public NoiseDY(NoiseBase src) : this(src, new Const(1)) {}
        public NoiseDY(NoiseBase src, double offset)              : this(src, new Const(offset)) {}
        public NoiseDY(NoiseBase src, NoiseBase offset)           {
            this.src = src;
            this.offset = offset;
        }

        public override double Get(double x, double y)
        {
            double v = src.Get(x, y);
            double o = offset.Get(x, y);

            // With offset 1 and a source equal to y, the result is y − (y − 1) = 1.
            return v - src.Get(x, y-o);
        }

        public override NoiseBase[] GetChildren() { return new NoiseBase[0]; }
    }

}
