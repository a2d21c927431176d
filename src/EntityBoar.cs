/*
 * Drives a boar's wandering behaviour. Turn picks a random facing and action, and the nose and
 * foot collision handlers react to bumps and landings. The chosen action is kept in a one-byte
 * synced state that is saved under ACTION. Whenever that byte or the facing direction is loaded,
 * UpdateAnimationState rebuilds the model's animator flags from them, and Read does the same after
 * restoring a saved action. The collision handlers do nothing on a client, and ProcessMoveUpdate
 * is empty, so the boar sets no velocity of its own here.
 */
using System;
using UnityEngine;

public class EntityBoar : EntityLiving
{
    public const string BOAR = "boar";
    public bool onGround;
    private const float animationScalar = 2.5f;
    private Assets.Scripts.Entity.EntityAI.IAIState currentState;

    /// <summary>
    /// The action byte lives in the entity's state set with an initial value of 0; the action
    /// property reads and writes it through a cast, so every change goes through SetValue.
    /// </summary>
    private Assets.Scripts.Entity.EntityState.EntityByte boarState;

    public EntityIs action
    {
        get { return (EntityIs) boarState.Value; }
        set { boarState.SetValue((byte) value); }
    }

    public EntityBoar(World world) : base(world)
    {
        // Walk speed equals animationScalar (2.5), so the direction float in UpdateAnimationState
        // is |FaceDir.X()| × 6.25.
        WalkSpeed = animationScalar;
        RunSpeed = 3.5f;
        boarState = (Assets.Scripts.Entity.EntityState.EntityByte) EntityState.AddState<byte>(0);

        // Registering on both the action byte and faceDir keeps the animator matching whichever of
        // the two is loaded.
        boarState.AddLoadListener(delegate { UpdateAnimationState(); });
        faceDir.AddLoadListener(delegate { UpdateAnimationState(); });
    }

    public override string ModelName
    {
        get { return BOAR; }
    }

    public ModelEntityBoar BoarModel
    {
        get { return (ModelEntityBoar) MovingModel; }
    }

    public override void FrameUpdate()
    {
        base.FrameUpdate();
    }

    public override void Tick()
    {
        base.Tick();
    }

    protected override void ProcessMoveUpdate()
    {
    }

    public override void Turn()
    {
        // Range(0, 6) yields 0–5, so values 4 and 5 flip the facing, a 2-in-6 chance on each call.
        if (UnityEngine.Random.Range(0, 6) > 3)
        {
            FaceDir = FaceDir.Opposite();
        }

        // A jumping boar keeps its action; only the facing may change.
        if (action == EntityIs.jumping)
        {
            return;
        }

        // Values 7–9 pick running, 4–6 idle and 0–3 sitting.
        int actionNum = UnityEngine.Random.Range(0, 10);
        if (actionNum > 9)
        {
            action = EntityIs.jumping;
            BoarModel.SetAnimationBool(RUN_ANIM_STATE, false);
            BoarModel.SetAnimationBool(SIT_ANIM_STATE, false);
        }
        else if (actionNum > 6)
        {
            action = EntityIs.running;
            BoarModel.SetAnimationBool(SIT_ANIM_STATE, false);
        }
        else if (actionNum > 3)
        {
            action = EntityIs.idle;
            BoarModel.SetAnimationBool(RUN_ANIM_STATE, false);
        }
        else
        {
            action = EntityIs.sitting;
            BoarModel.SetAnimationBool(SIT_ANIM_STATE, true);
            BoarModel.SetAnimationBool(RUN_ANIM_STATE, false);
        }
    }

    public void OnNoseCollide()
    {
        if (Game.Instance.IsClient)
        {
            return;
        }

        // A running boar reverses away from the obstacle; any other action resets to idle and
        // rerolls through Turn.
        if (action == EntityIs.running)
        {
            FaceDir = FaceDir.Opposite();
            if (UnityEngine.Random.Range(0, 5) > 4)
            {
                action = EntityIs.jumping;
                BoarModel.SetAnimationBool("jump", true);
                BoarModel.SetAnimationBool(RUN_ANIM_STATE, false);
            }
        }
        else
        {
            BoarModel.SetAnimationBool(RUN_ANIM_STATE, false);
            BoarModel.SetAnimationBool(SIT_ANIM_STATE, false);
            action = EntityIs.idle;
            Turn();
        }
    }

    public void OnFootCollide()
    {
        if (Game.Instance.IsClient)
        {
            return;
        }

        // Landing while jumping keeps the coast pose and re-arms the foot sensor; landing while
        // running drops to idle, re-arms the nose sensor and rerolls.
        if (action == EntityIs.jumping)
        {
            BoarModel.SetAnimationBool(COAST_ANIM_STATE, true);
            BoarModel.ResetFootSensor();
        }
        else if (action == EntityIs.running)
        {
            BoarModel.SetAnimationBool(COAST_ANIM_STATE, false);
            onGround = true;
            action = EntityIs.idle;
            BoarModel.ResetNoseSensor();
            Turn();
        }
        else
        {
            onGround = true;
        }
    }
    
    private void UpdateAnimationState()
    {
        // Run and sit are cleared first so only the flag for the current action ends up set.
        BoarModel.SetAnimationBool(RUN_ANIM_STATE, false);
        BoarModel.SetAnimationBool(SIT_ANIM_STATE, false);
        BoarModel.SetAnimationFloat(DIRECTION_ANIMATION, Mathf.Abs(FaceDir.X() * WalkSpeed * animationScalar));

        switch (action)
        {
            case EntityIs.sitting :
                BoarModel.SetAnimationBool(SIT_ANIM_STATE, true);
                break;
            case EntityIs.running:
                BoarModel.SetAnimationBool(RUN_ANIM_STATE, true);
                break;
            case EntityIs.jumping:
                BoarModel.SetAnimationBool(COAST_ANIM_STATE, true);
                break;
        }
    }
    
    public override void Read(NBTCompound nbt)
    {
        
        base.Read(nbt);
        // The action is restored after base.Read, then the animator is refreshed to match it.
        action = (EntityIs)nbt.Byte(ACTION);
        UpdateAnimationState();
    }
    
    public override NBTCompound Write(NBTCompound nbt)
    {
        base.Write(nbt);
        nbt.Byte(ACTION, (byte)action);
        return nbt;
    }
}
