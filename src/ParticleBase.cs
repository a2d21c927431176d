/*
 * Wraps a pooled Unity ParticleSystem as a reusable effect. OnCreate caches the transform, system
 * and main module, and Reset restores the defaults when an instance is reused. Emit plays the
 * system and sets a half-second timeout on the timer that Update advances each frame.
 */
using UnityEngine;

public class ParticleBase : Pool.Poolable
{
    protected ParticleSystem particleSys;
    protected ParticleSystem.MainModule particleMain;
    protected Transform Transform;

    public override void OnCreate(Pool pool)
    {
        base.OnCreate(pool);
        this.Transform = this.GetComponent<Transform>();
        this.particleSys = this.GetComponent<ParticleSystem>();
        // MainModule is a struct that refers back to its system, so writes through this cached
        // copy still reach the ParticleSystem.
        this.particleMain = this.particleSys.main;
    }

    public override void Reset()
    {
        this.Rotation = Vector3.zero;
        this.Count = 20;
        this.Speed = 1f;
    }

    public bool IsAwake => this.gameObject.activeSelf;

    private void Update()
    {
        this.ParticleUpdate(Time.deltaTime);
    }

    protected virtual void ParticleUpdate(float deltaTime)
    {
        this.timer.Update(deltaTime);
    }

    public void SetGradient(Color[] colors)
    {
        this.particleMain.startColor = new ParticleSystem.MinMaxGradient(colors[0], colors[1]);
    }

    public Color Color
    {
        get => this.particleSys.main.startColor.colorMin;
        set => this.particleMain.startColor = new ParticleSystem.MinMaxGradient(value, value);
    }

    public virtual void Emit()
    {
        this.particleSys.Play();
        this.timer.Timeout = 0.5f;
    }

    public short Count
    {
        get
        {
            var burst = this.particleSys.emission.GetBurst(0);
            return burst.maxCount;
        }
        set
        {
            // Only burst 0 is read or written. The burst is a struct, so it is copied out, given
            // equal minimum and maximum counts, and written back.
            var burst = this.particleSys.emission.GetBurst(0);
            burst.minCount = value;
            burst.maxCount = value;
            this.particleSys.emission.SetBurst(0, burst);
        }
    }

    public float Speed
    {
        // A speed s gives a start speed range of 0.5s to 3s, so 2 gives 1 to 6.
        set => this.particleMain.startSpeed = new ParticleSystem.MinMaxCurve(0.5f * value, 3f * value);
    }

    public Vector2 Position
    {
        get => this.Transform.position;
        set => this.Transform.position = value;
    }

    public Vector3 Rotation
    {
        get => this.Transform.rotation.eulerAngles;
        set => this.Transform.rotation = Quaternion.Euler(value);
    }
}
