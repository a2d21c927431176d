/*
 * Runs a chicken's wandering behaviour and is registered under "chicken". Each movement update
 * counts down to a Turn or randomly triggers one, then applies velocity for running or flying,
 * while Turn rerolls the facing and one of five actions. Flying enlarges the nose sensor, moves
 * the foot sensor and sets a countdown of 10–69 ticks. The flight ends when that countdown reaches
 * Turn or the foot sensor fires; both paths reset the sensors and switch to running. The action is
 * a one-byte synced state saved under ACTION, and loading it or the facing rebuilds the animator
 * flags.
 */
using System;
using UnityEngine;

[Assets.Scripts.Entity.Register(CHICKEN)]
public class EntityChicken : EntityLiving
{
    /// <summary>
    /// Stored as a byte, so the initial state value 0 is sitting.
    /// </summary>
    public enum ChickenIs : byte
    {
        sitting,
        running,
        pecking,
        flying,
        idle
    }

    private const string CHICKEN = "chicken";
    private const float speed = 2.5f;
    public bool onGround;
    public bool collision;
    private const float animationScalar = 2.5f;

    protected const string PECK_ANIM_STATE = "peck";
    /// <summary>
    /// Upper bound for a flight's countdown; Range(10, flyingTicks) gives 10–69 ticks.
    /// </summary>
    private const int flyingTicks = 70;
    private int turnTickCounter;

    private Assets.Scripts.Entity.EntityState.EntityByte chickenState;

    public ChickenIs action
    {
        get { return (ChickenIs) chickenState.Value; }
        set { chickenState.SetValue((byte) value); }
    }

    public EntityChicken(World world) : base(world)
    {
        chickenState = (Assets.Scripts.Entity.EntityState.EntityByte) EntityState.AddState<byte>(0);

        chickenState.AddLoadListener(delegate { UpdateAnimationState(); });
        faceDir.AddLoadListener(delegate { UpdateAnimationState(); });
    }

    public override string ModelName
    {
        get { return CHICKEN; }
    }

    public ModelEntityChicken ChickenModel
    {
        get { return (ModelEntityChicken) Model; }
    }
    
    protected override void ProcessMoveUpdate()
    {
        // A pending countdown decrements and fires Turn at 0; otherwise Range(0, 64) == 0 gives a
        // 1-in-64 chance per update.
        if (turnTickCounter > 0)
        {
            turnTickCounter--;
            if (turnTickCounter == 0)
            {
                Turn();
            }
        }
        else if (UnityEngine.Random.Range(0, 64) == 0)
        {
            Turn();
        }

        if (action == ChickenIs.running)
        {
            // Running passes speed to FaceDir.X for the horizontal velocity and keeps the vertical
            // velocity from physics; flying below passes 1.2 × speed (3.0) and forces an upward
            // velocity of 2.5 on every update.
            var xVel = FaceDir.X(speed);
            var yVel = ChickenModel.Velocity.y; //We don't want to interfere with the movement engine
            
            ChickenModel.Velocity = new Vector2(xVel, yVel);
            ChickenModel.SetAnimationFloat(DIRECTION_ANIMATION, Mathf.Abs(xVel * animationScalar));
        }
        else if (action == ChickenIs.flying)
        {
            var xVel = FaceDir.X(speed * 1.2f);
            var yVel = speed;

            ChickenModel.Velocity = new Vector2(xVel, yVel);
            ChickenModel.SetAnimationFloat(DIRECTION_ANIMATION, Mathf.Abs(xVel * animationScalar));
        }
        else
        {
            // Every other action only clears the run flag; no velocity is set.
            ChickenModel.SetAnimationBool(RUN_ANIM_STATE, false);
        }
    }

    public override void Turn()
    {
        //Reset everything!
        ChickenModel.SetAnimationBool(PECK_ANIM_STATE, false);
        ChickenModel.SetAnimationBool(RUN_ANIM_STATE, false);
        ChickenModel.SetAnimationBool(SIT_ANIM_STATE, false);

        // A Turn during flight ends the flight instead of rerolling: the sensors go back to normal
        // and the chicken runs on, keeping its facing.
        if (action == ChickenIs.flying)
        {
            ChickenModel.SetAnimationBool(FLY_ANIM_STATE, false);
            ChickenModel.ResetNoseSensor();
            ChickenModel.ResetFootSensor();
            action = ChickenIs.running;
            ChickenModel.SetAnimationBool(RUN_ANIM_STATE, true);
            return;
        }

        // Values 4 and 5 of Range(0, 6) reverse the facing, a 2-in-6 chance.
        var num = UnityEngine.Random.Range(0, 6);
        if (num > 3)
        {
            FaceDir = FaceDir.Opposite();
        }

        // On a roll of 0–9, 9 flies, 7–8 run, 5–6 peck, 3–4 sit and 0–2 stay idle.
        num = UnityEngine.Random.Range(0, 10);
        if (num > 8)
        {
            action = ChickenIs.flying;
            ChickenModel.SetAnimationBool(FLY_ANIM_STATE, true);
            // While flying, the nose sensor is scaled by 3 and the foot sensor is moved; Turn or
            // OnFootCollide restore both.
            ChickenModel.ScaleNoseSensor(3f);
            ChickenModel.ChangeFootSensorPosition(new Vector2(.2f, .8f));
            turnTickCounter = UnityEngine.Random.Range(10, flyingTicks);
        }
        else if (num > 6)
        {
            action = ChickenIs.running;
            ChickenModel.SetAnimationBool(RUN_ANIM_STATE, true);
        }
        else if (num > 4)
        {
            action = ChickenIs.pecking;
            ChickenModel.SetAnimationBool(PECK_ANIM_STATE, true);
        }
        else if (num > 2)
        {
            action = ChickenIs.sitting;
            ChickenModel.SetAnimationBool(SIT_ANIM_STATE, true);
        }
        else
        {
            action = ChickenIs.idle;
        }
    }

    public void OnNoseCollide()
    {
        if (Game.Instance.IsClient)
        {
            return;
        }

        ChickenModel.SetAnimationBool(RUN_ANIM_STATE, false);
        ChickenModel.SetAnimationBool(PECK_ANIM_STATE, false);

        // A running chicken stops to idle and rerolls. A flying one reverses on values 0–4 of
        // Range(0, 6), a 5-in-6 chance, and also drops its pending countdown. Other actions only
        // lose their run and peck flags.
        if (action == ChickenIs.running)
        {
            action = ChickenIs.idle;
            Turn();
        }
        else if (action == ChickenIs.flying)
        {
            if (UnityEngine.Random.Range(0, 6) <= 4)
            {
                FaceDir = FaceDir.Opposite();
                turnTickCounter = 0;
            }
        }
    }

    public void OnFootCollide()
    {
        if (Game.Instance.IsClient)
        {
            return;
        }

        // Landing during flight switches to running and restores both sensors; any other landing
        // just records ground contact.
        if (action == ChickenIs.flying)
        {
            action = ChickenIs.running;
            ChickenModel.SetAnimationBool(FLY_ANIM_STATE, false);
            ChickenModel.ResetNoseSensor();
            ChickenModel.ResetFootSensor();
        }
        else
        {
            onGround = true;
        }
    }

    private void UpdateAnimationState()
    {
        // All four pose flags are cleared so only the current action's flag ends up set; idle sets
        // none.
        ChickenModel.SetAnimationBool(FLY_ANIM_STATE, false);
        ChickenModel.SetAnimationBool(RUN_ANIM_STATE, false);
        ChickenModel.SetAnimationBool(PECK_ANIM_STATE, false);
        ChickenModel.SetAnimationBool(SIT_ANIM_STATE, false);

        ChickenModel.SetAnimationFloat(DIRECTION_ANIMATION, Mathf.Abs(FaceDir.X() * speed * animationScalar));

        switch (action)
        {
            case ChickenIs.sitting:
                ChickenModel.SetAnimationBool(SIT_ANIM_STATE, true);
                break;
            case ChickenIs.running:
                ChickenModel.SetAnimationBool(RUN_ANIM_STATE, true);
                break;
            case ChickenIs.pecking:
                ChickenModel.SetAnimationBool(PECK_ANIM_STATE, true);
                break;
            case ChickenIs.flying:
                ChickenModel.SetAnimationBool(FLY_ANIM_STATE, true);
                break;
        }
    }

    public override void Read(NBTCompound nbt)
    {
        base.Read(nbt);
        // The action is restored after base.Read, then the animator is refreshed to match it.
        action = (ChickenIs) nbt.Byte(ACTION);
        UpdateAnimationState();
    }

    public override NBTCompound Write(NBTCompound nbt)
    {
        base.Write(nbt);
        nbt.Byte(ACTION, (byte) action);
        return nbt;
    }
}
