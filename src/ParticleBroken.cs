/*
 * Particle type for broken blocks, whose Reset keeps the base defaults.
 */
using UnityEngine;

public class ParticleBroken : ParticleBase
{
    public override void Reset()
    {
        base.Reset();
    }
}
