/*
 * Wraps the incoming noise in Select, with low, high and threshold defaulting to 0, 1 and 0.5. The
 * noise stages replace these values only when all three are assigned.
 */
using AccidentalNoise;
using UnityEngine;

public class NoiseDemoSelect : NoiseDemo
{
    public double low;
    public double high = 1.0;
    public double threshold = 0.5;
    public NoiseDemo noiseLow;
    public NoiseDemo noiseHigh;
    public NoiseDemo noiseThreshold;

    public override NoiseBase Run(NoiseBase noiseBase)
    {
        if (this.noiseLow != null && this.noiseHigh != null && this.noiseThreshold != null)
            return new Select(noiseBase, this.noiseLow.Run(), this.noiseHigh.Run(), this.noiseThreshold.Run());
        return new Select(noiseBase, this.low, this.high, this.threshold);
    }
}
