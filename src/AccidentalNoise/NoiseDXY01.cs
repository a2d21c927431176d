/*
 * Noise node that returns how much its source changes between a point and a second point displaced
 * from it. The offset node supplies a value o, and that same value sets both the length and the
 * direction of the displacement.
 */
using UnityEngine;



namespace AccidentalNoise {
    public class NoiseDXY01 :  NoiseBase {
        NoiseBase src, angle, offset;

        public NoiseDXY01(NoiseBase src) : this(src, new Const(1), new Const(1)) {}
        public NoiseDXY01(NoiseBase src, double angle, double offset)  : this(src, new Const(angle), new Const(offset)) {}
        public NoiseDXY01(NoiseBase src, NoiseBase angle) : this(src, angle, new Const(1)) { }
        
        public NoiseDXY01(NoiseBase src, NoiseBase angle, double offset) : this(src, angle, new Const(offset)) { }

        public NoiseDXY01(NoiseBase src, NoiseBase angle, NoiseBase offset) {
            this.src = src;
            this.angle = angle;
            this.offset = offset;
        }

        public override double Get(double x, double y)
        {
            double v = src.Get(x, y);
            double o = offset.Get(x, y);

            // The direction angle in radians is o·20/π, and multiplying (dx, dy) by o at the
            // return gives a step of length |o|. For example, with o = 1 the angle is about 6.37
            // rad, so the second sample is one unit away.
            float dx = Mathf.Cos((float)o * 20 / Mathf.PI);
            float dy = Mathf.Sin((float)o * 20 / Mathf.PI);

            return v - src.Get(x - dx * o, y - dy * o);
        }

        public override NoiseBase[] GetChildren() { return new NoiseBase[0]; }
    }

}
