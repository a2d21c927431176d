/*
 * Builds the light processor before LightDebug, which reads its output sprites, and forwards
 * Update to it.
 */
using UnityEngine;

public class Lighting
{
    public readonly LightProcessor LightProcessor;
    public readonly LightDebug Debug;

    public Lighting()
    {
        LightProcessor = new LightProcessor();
        Debug = new LightDebug(this);
    }

    public void Update()
    {
        LightProcessor.Update();
    }
}
