/*
 * Base Unity component for one stage of a noise chain. Auto tells the visualizer which Run
 * overload to call, and the default overloads return null or pass the input through.
 */
using UnityEngine;

public abstract class NoiseDemo : MonoBehaviour
{
    public bool enabledFlag = true;
    public bool auto = true;

    public virtual bool Auto()
    {
        return this.auto;
    }

    public virtual AccidentalNoise.NoiseBase Run()
    {
        return (AccidentalNoise.NoiseBase) null;
    }

    public virtual AccidentalNoise.NoiseBase Run(AccidentalNoise.NoiseBase noiseBase)
    {
        return noiseBase;
    }
}
