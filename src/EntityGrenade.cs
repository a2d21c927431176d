/*
 * Runs a registered grenade entity. Launch sets the model's velocity, and a green moving light
 * follows the grenade. After 100 ticks it explodes: the radius starts at 1, then grows by 2.5 per
 * tick, and that value also drives the light's brightness. Once the radius passes 10, the entity
 * is marked not alive. OnAddedToWorld must run before the explosion, since Tick writes to the
 * light.
 */
using System;
using Assets.Scripts.Entity;
using UnityEngine;

[Register("grenade")]
public class EntityGrenade : EntityMoving, ILightProvider
{
    private const String MODELNAME = "grenade";
    public override String ModelName { get { return MODELNAME; } }
    public ModelEntityGrenade GrenadeModel { get { return (ModelEntityGrenade)Model; } }

    private LightMoving light;
    private Boolean exploding;
    private Single explosionRadius;

    public EntityGrenade(World world) : base(world)
    {
    }

    public override void FrameUpdate()
    {
        base.FrameUpdate();
        Single fixedTime = Time.fixedTime;
        // The light is null until OnAddedToWorld has run.
        light?.Update(fixedTime);
    }

    public LocalLight GetLocalLight()
    {
        return light;
    }

    public override void OnAddedToWorld(World world)
    {
        base.OnAddedToWorld(world);
        light = new LightMoving(Position.x, Position.y)
        {
            Func = delegate (float deltaT) { return Position; },
            Color = new Color(0.4f, 0.6f, 0.1f),
            MaxLum = 1.5f
        };
    }

    public void Launch(Vector2 vel)
    {
        GrenadeModel.Velocity = vel;
    }

    public override void Tick()
    {
        base.Tick();
        if (TicksExisted > 100L)
        {
            if (!exploding)
            {
                explosionRadius = 1.0f;
                exploding = true;
            }
            else
            {
                // Trace: 1, 3.5, 6, 8.5, 11, so the fifth exploding tick ends the grenade.
                explosionRadius += 2.5f;
                light.MaxLum = explosionRadius;

                if (explosionRadius > 10.0f)
                    Alive = false;
            }
        }
    }
}
