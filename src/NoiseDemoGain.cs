/*
 * Wraps the incoming noise in Gain, driven by the noise stage when it is assigned and by the fixed
 * gain otherwise.
 */
using AccidentalNoise;
using UnityEngine;

public class NoiseDemoGain : NoiseDemo
{
    public double gain;
    public NoiseDemo noise;

    public override NoiseBase Run(NoiseBase noiseBase)
    {
        if (this.noise != null)
            return new Gain(noiseBase, this.noise.Run());
        return new Gain(noiseBase, this.gain);
    }
}
