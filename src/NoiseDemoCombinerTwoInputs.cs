/*
 * Builds a combiner from two independent stages, src and dst, using the module that combineMode
 * picks, with Add as the fallback. Auto always returns true, and Run(NoiseBase) forwards to Run().
 */
using AccidentalNoise;
using UnityEngine;

public class NoiseDemoCombinerTwoInputs : NoiseDemo
{
    public CombineMode combineMode;
    public NoiseDemo src;
    public NoiseDemo dst;

    public override bool Auto()
    {
        return true;
    }

    /// <summary>
    /// Forwarding makes the result the same whichever overload the visualizer calls.
    /// </summary>
    public override NoiseBase Run(NoiseBase noiseBase)
    {
        return this.Run();
    }

    public override NoiseBase Run()
    {
        // Ignores the incoming stage, so any earlier stages are dropped. src and dst must both be
        // set.
        switch (this.combineMode)
        {
            // src always goes in as the first module and dst as the second, so swapping them can
            // change order-sensitive modes.
            case CombineMode.Add:
                return new Add(this.src.Run(), this.dst.Run());
            case CombineMode.Avg:
                return new Avg(this.src.Run(), this.dst.Run());
            case CombineMode.Div:
                return new Div(this.src.Run(), this.dst.Run());
            case CombineMode.Min:
                return new Min(this.src.Run(), this.dst.Run());
            case CombineMode.Max:
                return new Max(this.src.Run(), this.dst.Run());
            case CombineMode.Mul:
                return new Mul(this.src.Run(), this.dst.Run());
            case CombineMode.MulAboveZero:
                return new MulAboveZero(this.src.Run(), this.dst.Run());
            case CombineMode.Sub:
                return new Sub(this.src.Run(), this.dst.Run());
            case CombineMode.Overlay:
                return new Overlay(this.src.Run(), this.dst.Run());
            default:
                return new Add(this.src.Run(), this.dst.Run());
        }
    }
}
