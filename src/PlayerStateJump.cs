/*
 * Airborne state for a variable-height jump. Entering zeroes vertical velocity, adds an upward
 * force scaled by running speed, plays the jump clip and sound, and resets the shared JumpData.
 * That data holds a timer and the time to apex of a 2.25-block jump. Each tick the timer advances,
 * a ledge grab is tested, gravity scale returns to normal at apex or once moving down, and a
 * vertical speed below -4 switches to the fall state. Releasing the button early raises gravity
 * scale to cut the rise short. Exit restores normal or water gravity scale.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

public class PlayerStateJump : PlayerStateAirborne
{
    private const string jump = "jump";

    private static readonly int jumpId = GetValueHash(jump);
    private const float PLAYER_JUMP_BLOCKS = 2.25F;
    private const float PLAYER_RUN_JUMP_BLOCKS = 3.25F;

    /// <summary>
    /// Kept per player in StateComponent.JumpData. time counts seconds since Enter. timeToApex
    /// comes from PhysicsHelper.FallTimeForHeight for the standing jump height.
    /// </summary>
    public struct Data
    {
        public float timeToApex;
        public float time;
    }

    private static readonly Sound soundJump = Sound.GetByName("jump");

    public PlayerStateJump() :
        base(PlayerStateType.Jump, jump)
    {
        playerJumpForce = PhysicsHelper.CalcJumpForce(PLAYER_JUMP_BLOCKS);
        // The run force is stored as the extra over the standing force, so Enter can add a share
        // of it in proportion to speed.
        playerRunJumpForce = PhysicsHelper.CalcJumpForce(PLAYER_RUN_JUMP_BLOCKS) - playerJumpForce;
    }

    private readonly float playerJumpForce;
    private readonly float playerRunJumpForce;

    public override void Enter(EntityPlayer entityPlayer)
    {
        // Stash the height here to check when the jump is released
        entityPlayer.StateComponent.JumpData.time = 0;
        entityPlayer.StateComponent.JumpData.timeToApex = PhysicsHelper.FallTimeForHeight(PLAYER_JUMP_BLOCKS);

        ModelEntityPlayer player = entityPlayer.PlayerModel;
        // Vertical velocity is zeroed first so earlier vertical motion neither adds to nor cancels
        // the jump. The x component read on the next line is unchanged.
        entityPlayer.Velocity = new Vector2(entityPlayer.Velocity.x, 0);

        // Worked example: at half of playerSpeed, the force is the 2.25-block force plus half the
        // extra. At exactly playerSpeed, the force equals CalcJumpForce(3.25).
        float jumpForce = playerJumpForce + playerRunJumpForce * (Mathf.Abs(entityPlayer.Velocity.x) / entityPlayer.PhysicsComponent.playerSpeed);
        // Multiplying by the body's mass makes the resulting velocity change the same for any
        // mass.
        player.Rigidbody2D.AddForce(Vector2.up * jumpForce * player.Rigidbody2D.mass);
        player.Animator.Play(jumpId);

        // Play jump sound
        soundJump.Play(entityPlayer.FootPosition, entityPlayer.IsClientPlayer);

        entityPlayer.OnGround = false;

        base.Enter(entityPlayer);
    }

    public override void Exit(EntityPlayer entityPlayer)
    {
        // Invalidate player jump force since we're tracking the time during jump
        entityPlayer.GravityScale = (entityPlayer.InWater) ? entityPlayer.PhysicsComponent.WaterGravityScale : 1.0F;

        base.Exit(entityPlayer);
    }

    /// <summary>
    /// Main input function
    /// </summary>
    public override PlayerState HandleInput(EntityPlayer entityPlayer, IController controller)
    {
        if (entityPlayer.StateComponent.LedgeGrabState.TestForGrab(entityPlayer, controller))
        {
            return entityPlayer.StateComponent.LedgeGrabState;
        }

        float dTime = Time.fixedDeltaTime;

        // The timer grows by fixedDeltaTime per call, so it tracks seconds only when HandleInput
        // runs once per fixed step.
        entityPlayer.StateComponent.JumpData.time += dTime;

        // Either reaching apex time or starting to descend restores normal gravity, which undoes
        // any raised scale set by JumpUp.
        if (entityPlayer.StateComponent.JumpData.time >= entityPlayer.StateComponent.JumpData.timeToApex
            || entityPlayer.PlayerModel.Rigidbody2D.velocity.y < 0)
        {
            entityPlayer.GravityScale = (entityPlayer.InWater) ? entityPlayer.PhysicsComponent.WaterGravityScale : 1.0F;
        }

        // Below a vertical speed of -4 the fall state takes over. Fall then resets fallTimer, so
        // landing impact is measured from this point.
        if (entityPlayer.PlayerModel.Velocity.y < -4F)
        {
            return entityPlayer.StateComponent.FallState;
        }

        return base.HandleInput(entityPlayer, controller);
    }

    public override PlayerState GroundEnter(EntityPlayer entityPlayer)
    {
        return entityPlayer.StateComponent.LandState;
    }

    public override PlayerState JumpDown(EntityPlayer entityPlayer)
    {
        // Can double jump... basically just re-invokes the jump with gravity reset
        return (entityPlayer.CanJump()) ? entityPlayer.StateComponent.JumpState : null;
    }

    public override PlayerState JumpUp(EntityPlayer entityPlayer)
    {
        // This branch runs only when the button is released before the apex time.
        if (entityPlayer.StateComponent.JumpData.time > 0.0F && entityPlayer.StateComponent.JumpData.time < entityPlayer.StateComponent.JumpData.timeToApex)
        {
            if (entityPlayer.PlayerModel.Rigidbody2D.velocity.y > 0)
            {
                // We want this to update over as we rise past the high point
                entityPlayer.GravityScale = (entityPlayer.StateComponent.JumpData.timeToApex / entityPlayer.StateComponent.JumpData.time) * ((entityPlayer.InWater) ? entityPlayer.PhysicsComponent.WaterGravityScale : 1);
            }
            else
            {
                // Fast descent
                entityPlayer.GravityScale = (entityPlayer.InWater) ? entityPlayer.PhysicsComponent.WaterGravityScale : 1.0F;
            }
        }

        // Releasing the button never changes state. It only adjusts gravity scale.
        return null;
    }
}
