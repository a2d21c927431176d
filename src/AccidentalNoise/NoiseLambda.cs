/*
 * Noise node that hands its source and each sample point to a caller-supplied delegate and returns
 * whatever the delegate computes.
 */
using UnityEngine;

namespace AccidentalNoise {
    public class NoiseLambda : NoiseBase {
       
        NoiseBase src;
        LambdaNoiseFunc lambdaNoise;

        public NoiseLambda(NoiseBase src, LambdaNoiseFunc lambdaNoise) {
            this.src = src;
            this.lambdaNoise = lambdaNoise;
        }

        public override double Get(double x, double y) {

            // src is passed in without being sampled, so the delegate decides whether and where to
            // read it.
            return lambdaNoise(src, x, y);
        }

        public override NoiseBase[] GetChildren() { return new NoiseBase[0]; }
    }
}
