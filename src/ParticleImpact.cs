/// <summary>
/// Particle type whose Reset defaults are a 30-particle burst spread over a 180-degree shape arc.
/// </summary>
public class ParticleImpact : ParticleBase
{
    public override void Reset()
    {
        base.Reset();
        this.Count = 30;
        this.Arc = 180f;
    }

    public float Arc
    {
        set
        {
            var sm = particleSys.shape;
            sm.arc = value;
        }
    }
}
