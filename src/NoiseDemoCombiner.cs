using AccidentalNoise;
using UnityEngine;

public class NoiseDemoCombiner : NoiseDemo
{
    public CombineMode combineMode;
    public NoiseDemo noise;

    /// <summary>
    /// Always chains onto the previous stage, whatever the auto field says.
    /// </summary>
    public override bool Auto()
    {
        return true;
    }

    public override NoiseBase Run(NoiseBase noiseBase)
    {
        // The noise field must be set, or Run throws. Any unknown mode falls back to Add.
        switch (this.combineMode)
        {
            case CombineMode.Add:
                return (NoiseBase) new Add(noiseBase, this.noise.Run());
            case CombineMode.Avg:
                return (NoiseBase) new Avg(noiseBase, this.noise.Run());
            case CombineMode.Div:
                return (NoiseBase) new Div(noiseBase, this.noise.Run());
            case CombineMode.Min:
                return (NoiseBase) new Min(noiseBase, this.noise.Run());
            case CombineMode.Max:
                return (NoiseBase) new Max(noiseBase, this.noise.Run());
            case CombineMode.Mul:
                return (NoiseBase) new Mul(noiseBase, this.noise.Run());
            case CombineMode.MulAboveZero:
                return (NoiseBase) new MulAboveZero(noiseBase, this.noise.Run());
            case CombineMode.Sub:
                return (NoiseBase) new Sub(noiseBase, this.noise.Run());
            case CombineMode.Overlay:
                return (NoiseBase) new Overlay(noiseBase, this.noise.Run());
            default:
                return (NoiseBase) new Add(noiseBase, this.noise.Run());
        }
    }
}
