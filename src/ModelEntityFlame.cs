/*
 * Wraps a particle system as a flame's visual and plays the torch-fire ambient sound on Start. Its
 * properties map flame settings onto the system. Particles is the maximum particle count and Rate
 * is a constant start speed. FirePos and FireScale are the shape module's position and scale, with
 * 2D X mapped to shape X, 2D Y mapped to shape Z, and shape Y fixed at 1. Position uses the
 * transform directly.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ModelEntityFlame : ModelEntity
{
    public ParticleSystem ParticleSystem { get { return pSystem == null ? GetComponent<ParticleSystem>() : pSystem; } }

    readonly Sound soundAmb = Sound.GetByName("amb_torchFire");

    private ParticleSystem pSystem;

    private void Start()
    {
        soundAmb.PlayAS(gameObject, false);
    }

    public int Particles
    {
        get
        {
            return ParticleSystem.main.maxParticles;
        }
        set
        {
            // Particle modules are structs that forward to the system, so writing through this
            // local copy still changes the particle system.
            var main = ParticleSystem.main;
            main.maxParticles = value;
        }
    }

    public float Rate
    {
        get
        {
            // Reading constant only reflects the start speed when it is a constant curve, as the
            // setter always makes it.
            return ParticleSystem.main.startSpeed.constant;
        }
        set
        {
            var main = ParticleSystem.main;
            main.startSpeed = new ParticleSystem.MinMaxCurve(value);
        }
    }

    public Vector2 FirePos
    {
        get
        {
            return new Vector2(ParticleSystem.shape.position.x, ParticleSystem.shape.position.z);
        }
        set
        {
            var shape = ParticleSystem.shape;
            shape.position = new Vector3(value.x, 1.0f, value.y);
        }
    }

    public Vector2 FireScale
    {
        get
        {
            return new Vector2(ParticleSystem.shape.scale.x, ParticleSystem.shape.scale.z);
        }
        set
        {
            var shape = ParticleSystem.shape;
            shape.scale = new Vector3(value.x, 1.0f, value.y);
        }
    }

    public override Vector2 Position
    {
        get
        {
            return gameObject.transform.position;
        }
        set
        {
            gameObject.transform.position = value;
        }
    }
}
