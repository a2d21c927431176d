/*
 * Grounded resting state. Entering plays the idle clip. Walk input leads to the step state, or to
 * the fall state when not on ground, and down input leads to crouch. Otherwise horizontal velocity
 * decays with a 0.75 drag, also scaled by WaterRunDrag in water, is clamped to plus or minus
 * playerSpeed, and the grounded base handles the rest.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

public class PlayerStateIdle : PlayerStateGrounded
{
    private const string idle = "idle";

    private static readonly int idleId = GetValueHash(idle);

    public PlayerStateIdle() :
        base(PlayerStateType.Idle, idle)
    { }

    private const float PLAYER_SLIDE_DRAG = 0.75F;

    public override void Enter(EntityPlayer entityPlayer)
    {
        entityPlayer.PlayerModel.Animator.Play(idleId);
        base.Enter(entityPlayer);
    }

    public override void Exit(EntityPlayer entityPlayer)
    {
        base.Exit(entityPlayer);
    }

    public override PlayerState HandleInput(EntityPlayer entityPlayer, IController controller)
    {
        if (controller.Motion.Walk)
        {
            // Walk input while OnGround is false gives the fall state rather than the step state.
            if (!entityPlayer.OnGround)
            {
                return entityPlayer.StateComponent.FallState;
            }
            else
            {
                return entityPlayer.StateComponent.StepState;
            }
        }

        if (controller.Motion.Down)
        {
            return entityPlayer.StateComponent.CrouchState;
        }

        Vector2 vel = entityPlayer.Velocity;
        
        // On any nonzero RampAngle, horizontal velocity is zeroed and vertical velocity is set to
        // one tick of gravity. This holds the player in place on a slope.
        if (entityPlayer.PhysicsComponent.RampAngle != 0)
        {
            vel.x = 0;
            vel.y = PhysicsHelper.Gravity * Time.fixedDeltaTime;
        }

        float drag = (entityPlayer.InWater) ? entityPlayer.PhysicsComponent.WaterRunDrag * PLAYER_SLIDE_DRAG : PLAYER_SLIDE_DRAG;
        // The idle drag is stronger than the crouch drag. For example, a vel.x of 4 becomes 3
        // after one tick and 2.25 after two.
        vel.x *= drag;
        vel.x = Mathf.Clamp(vel.x,
                            -entityPlayer.PhysicsComponent.playerSpeed,
                            entityPlayer.PhysicsComponent.playerSpeed);

        entityPlayer.Velocity = vel;

        return base.HandleInput(entityPlayer, controller);
    }
}
