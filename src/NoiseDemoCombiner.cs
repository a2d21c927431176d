/*
 * Combines the incoming noise with the noise stage's output, using the module that combineMode
 * picks. Unlisted modes fall back to Add. Auto always returns true, so the visualizer passes the
 * chain built so far into Run(NoiseBase).
 */
using AccidentalNoise;
using UnityEngine;

public class NoiseDemoCombiner : NoiseDemo
{
    public CombineMode combineMode;
    public NoiseDemo noise;

    public override bool Auto()
    {
        return true;
    }

    public override NoiseBase Run(NoiseBase noiseBase)
    {
        // Every branch needs noise to be assigned. Its parameterless Run must be overridden, as
        // the fractal and gradient stages do, or the second input is the base class's null.
        switch (this.combineMode)
        {
            case CombineMode.Add:
                return new Add(noiseBase, this.noise.Run());
            case CombineMode.Avg:
                return new Avg(noiseBase, this.noise.Run());
            case CombineMode.Div:
                return new Div(noiseBase, this.noise.Run());
            case CombineMode.Min:
                return new Min(noiseBase, this.noise.Run());
            case CombineMode.Max:
                return new Max(noiseBase, this.noise.Run());
            case CombineMode.Mul:
                return new Mul(noiseBase, this.noise.Run());
            case CombineMode.MulAboveZero:
                return new MulAboveZero(noiseBase, this.noise.Run());
            case CombineMode.Sub:
                return new Sub(noiseBase, this.noise.Run());
            case CombineMode.Overlay:
                return new Overlay(noiseBase, this.noise.Run());
            default:
                return new Add(noiseBase, this.noise.Run());
        }
    }
}
