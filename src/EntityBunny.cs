/*
 * Runs a bunny's wandering behaviour. Each movement update counts down to a Turn or randomly
 * triggers one, then applies velocity and animation for the current action, while Turn rerolls the
 * facing and the action. The nose and foot collision handlers act only when not on a client, and
 * they reverse, idle or reroll the bunny. The action is a one-byte synced state saved under
 * ACTION, and loading it or the facing direction rebuilds the animator flags through
 * UpdateAnimationState.
 */
using System;
using UnityEngine;

public class EntityBunny : EntityLiving
{
    /// <summary>
    /// Stored as a byte, so the initial state value 0 is idle.
    /// </summary>
    public enum BunnyIs : byte
    {
        idle,
        sitting,
        running,
        jumping
    }

    private const float animationScalar = 1.5f;
    private const float speed = 1.5f;
    public bool onGround;
    private const int turnTicks = 40;
    /// <summary>
    /// Ticks left before a forced Turn; 0 means no countdown is pending.
    /// </summary>
    private int turnTickCounter;

    private Assets.Scripts.Entity.EntityState.EntityByte bunnyState;

    public BunnyIs action
    {
        get { return (BunnyIs) bunnyState.Value; }
        set { bunnyState.SetValue((byte) value); }
    }

    public EntityBunny(World world) : base(world)
    {
        bunnyState = (Assets.Scripts.Entity.EntityState.EntityByte) EntityState.AddState<byte>(0);

        bunnyState.AddLoadListener(delegate { UpdateAnimationState(); });
        faceDir.AddLoadListener(delegate { UpdateAnimationState(); });
    }

    public override string ModelName
    {
        get { return "bunny"; }
    }

    public ModelEntityBunny BunnyModel
    {
        get { return (ModelEntityBunny) Model; }
    }

    /// <summary>
    /// With a countdown pending, each call decrements it and turns when it reaches 0; otherwise
    /// Range(0, 96) == 0 gives a 1-in-96 chance of turning per call.
    /// </summary>
    private void HandleTurn()
    {
        if (turnTickCounter > 0)
        {
            turnTickCounter--;
            if (turnTickCounter == 0)
            {
                Turn();
            }
        }
        else if (UnityEngine.Random.Range(0, 96) == 0)
        {
            Turn();
        }
    }

    protected override void ProcessMoveUpdate()
    {
        HandleTurn();
        
        if (action == BunnyIs.running)
        {
            // With FaceDir.X() at 1, running sets xVel to 1.5 and the direction float to 2.25;
            // vertical velocity is left as the physics produced it.
            var xVel = FaceDir.X() * speed;
            var yVel = BunnyModel.Velocity.y; //We don't want to interfere with the movement engine
            
            BunnyModel.Velocity = new Vector2(xVel, yVel);
            BunnyModel.SetAnimationFloat(DIRECTION_ANIMATION, Mathf.Abs(xVel * animationScalar));
            BunnyModel.SetAnimationBool(RUN_ANIM_STATE, true);
        }
        else if (action == BunnyIs.jumping)
        {
            // Jumping scales horizontal speed by animationScalar as well, so X at 1 gives xVel
            // 2.25 and a direction float of 3.375, and the upward velocity is set to 1.5 on every
            // update.
            var xVel = FaceDir.X() * speed * animationScalar;
            var yVel = speed;

            BunnyModel.Velocity = new Vector2(xVel, yVel);
            BunnyModel.SetAnimationFloat(DIRECTION_ANIMATION, Mathf.Abs(xVel * animationScalar));
        }
        else
        {
            // Idle and sitting set no velocity here; they only clear the run flag.
            BunnyModel.SetAnimationBool(RUN_ANIM_STATE, false);
        }
    }

    public override void Turn()
    {
        // Values 4 and 5 of Range(0, 6) flip the facing, a 2-in-6 chance.
        if (UnityEngine.Random.Range(0, 6) > 3)
        {
            FaceDir = FaceDir.Opposite();
        }

        turnTickCounter = 0; //Stop the turn countdown

        if (action == BunnyIs.jumping)
        {
            return;
        }


        // Values 7–9 pick running, 4–6 idle and 0–3 sitting.
        int actionNum = UnityEngine.Random.Range(0, 10);
        if (actionNum > 9)
        {
            action = BunnyIs.jumping;
            BunnyModel.SetAnimationBool(RUN_ANIM_STATE, false);
            BunnyModel.SetAnimationBool(SIT_ANIM_STATE, false);
        }
        else if (actionNum > 6)
        {
            action = BunnyIs.running;
            BunnyModel.SetAnimationBool(SIT_ANIM_STATE, false);
        }
        else if (actionNum > 3)
        {
            action = BunnyIs.idle;
            BunnyModel.SetAnimationBool(RUN_ANIM_STATE, false);
        }
        else
        {
            action = BunnyIs.sitting;
            BunnyModel.SetAnimationBool(SIT_ANIM_STATE, true);
            BunnyModel.SetAnimationBool(RUN_ANIM_STATE, false);
        }
    }

    public void OnNoseCollide()
    {
        if (Game.Instance.IsClient)
        {
            return;
        }

        if (action == BunnyIs.running)
        {
            FaceDir = FaceDir.Opposite();
            // Clearing the countdown after the reversal means no pending countdown fires Turn
            // against the new facing.
            turnTickCounter = 0;
            if (UnityEngine.Random.Range(0, 5) > 4)
            {
                action = BunnyIs.jumping;
                BunnyModel.SetAnimationBool("jump", true);
                BunnyModel.SetAnimationBool(RUN_ANIM_STATE, false);
            }
        }
        else
        {
            BunnyModel.SetAnimationBool(RUN_ANIM_STATE, false);
            BunnyModel.SetAnimationBool(SIT_ANIM_STATE, false);
            action = BunnyIs.idle;
            Turn();
        }
    }

    public void OnFootCollide()
    {
        if (Game.Instance.IsClient)
        {
            return;
        }

        // Landing mid-jump keeps the coast pose and re-arms the foot sensor; landing while running
        // ends the run as idle, re-arms the nose sensor and rerolls through Turn.
        if (action == BunnyIs.jumping)
        {
            BunnyModel.SetAnimationBool(COAST_ANIM_STATE, true);
            BunnyModel.ResetFootSensor();
        }
        else if (action == BunnyIs.running)
        {
            BunnyModel.SetAnimationBool(COAST_ANIM_STATE, false);
            onGround = true;
            action = BunnyIs.idle;
            BunnyModel.ResetNoseSensor();
            Turn();
        }
        else
        {
            onGround = true;
        }
    }

    private void UpdateAnimationState()
    {
        // All three pose flags are cleared first so only the current action's flag ends up set;
        // idle sets none.
        BunnyModel.SetAnimationBool(COAST_ANIM_STATE, false);
        BunnyModel.SetAnimationBool(RUN_ANIM_STATE, false);
        BunnyModel.SetAnimationBool(SIT_ANIM_STATE, false);
        BunnyModel.SetAnimationFloat(DIRECTION_ANIMATION, Mathf.Abs(FaceDir.X() * speed * animationScalar));

        switch (action)
        {
            case BunnyIs.sitting:
                BunnyModel.SetAnimationBool(SIT_ANIM_STATE, true);
                break;
            case BunnyIs.running:
                BunnyModel.SetAnimationBool(RUN_ANIM_STATE, true);
                break;
            case BunnyIs.jumping:
                BunnyModel.SetAnimationBool(COAST_ANIM_STATE, true);
                break;
        }
    }

    public override void Read(NBTCompound nbt)
    {
        base.Read(nbt);
        // The action is restored after base.Read, then the animator is brought in line with it.
        action = (BunnyIs) nbt.Byte(ACTION);
        UpdateAnimationState();
    }

    public override NBTCompound Write(NBTCompound nbt)
    {
        base.Write(nbt);
        nbt.Byte(ACTION, (byte) action);
        return nbt;
    }
}
