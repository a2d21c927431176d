/*
 * Runs a crab's wandering behaviour and is registered under "crabby". Each movement update counts
 * down to a Turn or randomly triggers one, and it moves the crab only while it is running. Turn
 * rerolls the facing and one of three actions. A nose collision is ignored on clients; otherwise
 * it marks a pending collision, stops the crab and starts a 40-tick countdown, so the following
 * Turn reverses it.
 */
using System;
using UnityEngine;

/// <summary>
/// A little crab friend.
/// </summary>
[Assets.Scripts.Entity.Register("crabby")]
public class EntityCrab : EntityLiving
{
    /// <summary>
    /// Declared as int but kept in a byte state; the initial value 0 is sitting.
    /// </summary>
    public enum CrabIs : int
    {
        sitting,
        running,
        pinching
    }

    private const float speed = 2.5f;
    public bool onGround;
    public bool collision;
    private const float animationScalar = 2.5f;
    private const int turnTicks = 40;
    private int turnTickCounter;


    private Assets.Scripts.Entity.EntityState.EntityByte crabState;

    public CrabIs action
    {
        get { return (CrabIs) crabState.Value; }
        set { crabState.SetValue((byte) value); }
    }

    public EntityCrab(World world) : base(world)
    {
        crabState = (Assets.Scripts.Entity.EntityState.EntityByte) EntityState.AddState<byte>(0);
    }

    public override string ModelName
    {
        get { return "crab"; }
    }

    public ModelEntityCrab CrabModel
    {
        get { return (ModelEntityCrab) Model; }
    }
    
    protected override void ProcessMoveUpdate()
    {
        // A pending countdown decrements and fires Turn at 0; otherwise Range(0, 128) == 0 gives a
        // 1-in-128 chance per update.
        if (turnTickCounter > 0)
        {
            turnTickCounter--;
            if (turnTickCounter == 0)
            {
                Turn();
            }
        }
        else if (UnityEngine.Random.Range(0, 128) == 0)
        {
            Turn();
        }

        if (action == CrabIs.running)
        {
            var xVel = FaceDir.X(speed);
            var yVel = CrabModel.Velocity.y; //We don't want to interfere with the movement engine
            
           CrabModel.Velocity = new Vector2(xVel, yVel);
           CrabModel.SetAnimationFloat(DIRECTION_ANIMATION, Mathf.Abs(xVel * animationScalar));
           CrabModel.SetAnimationBool(RUN_ANIM_STATE, true);
        }
    }

    public override void Turn()
    {
        // A pending collision always reverses the crab. Every turn clears the pinch and run poses
        // and the running speed before the next action is chosen.
        if (collision)
        {
            FaceDir = FaceDir.Opposite();
            collision = false;
        }
        else if (UnityEngine.Random.Range(0, 6) > 3)
        {
            FaceDir = FaceDir.Opposite();
        }

        turnTickCounter = 0;
        CrabModel.SetAnimationBool("pinch", false);
        CrabModel.SetAnimationBool(RUN_ANIM_STATE, false);
        CrabModel.Velocity = new Vector2(0, CrabModel.Velocity.y);

        // Values 6–9 pick running, 4–5 pinching and 0–3 sitting; a running crab gets its velocity
        // on the next movement update.
        int num = UnityEngine.Random.Range(0, 10);
        if (num > 5)
        {
            action = CrabIs.running;
        }
        else if (num > 3)
        {
            action = CrabIs.pinching;
            CrabModel.SetAnimationBool("pinch", true);
        }
        else
        {
            action = CrabIs.sitting;
        }
    }

    public void OnNoseCollide()
    {
        if (Game.Instance.IsClient)
        {
            return;
        }

        collision = true;
        CrabModel.SetAnimationBool(RUN_ANIM_STATE, false);
        action = CrabIs.sitting;
        // Repeated bumps do not restart a countdown that is already running.
        if (turnTickCounter == 0)
        {
            turnTickCounter = turnTicks;
        }

        // Values 3 and 4 of Range(0, 5) switch to pinching, a 2-in-5 chance.
        if (UnityEngine.Random.Range(0, 5) > 2)
        {
            action = CrabIs.pinching;
            CrabModel.SetAnimationBool("pinch", true);
        }
    }
}
