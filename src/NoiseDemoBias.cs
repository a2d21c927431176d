/*
 * Wraps the incoming noise in Bias, driven by the noise stage when it is assigned and by the fixed
 * bias otherwise.
 */
using AccidentalNoise;
using UnityEngine;

public class NoiseDemoBias : NoiseDemo
{
    public double bias;
    public NoiseDemo noise;

    public override NoiseBase Run(NoiseBase noiseBase)
    {
        if (this.noise != null)
            return new Bias(noiseBase, this.noise.Run());
        return new Bias(noiseBase, this.bias);
    }
}
