/*
 * Airborne falling state. Entering zeroes the shared fallTimer and plays the fall clip. Each tick
 * returns the land state when on ground, returns the ledge grab when its test passes, or else adds
 * one fixed timestep to fallTimer. Being in water pins the timer at zero, so the land state, which
 * reads fallTimer for impact particles, only sees time spent falling outside water. A ground
 * contact lands, and a jump press goes through TryJump.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

public class PlayerStateFall : PlayerStateAirborne
{
    private const string fall = "fall";

    private static readonly int fallId = GetValueHash(fall);

    public PlayerStateFall() :
        base(PlayerStateType.Fall, fall)
    { }

    private const float PLAYER_AIR_DRAG = 0.9F;

    public override void Enter(EntityPlayer entityPlayer)
    {
        // Instead of stashing it, let's store to be most recent version of the fall timer
        entityPlayer.StateComponent.fallTimer = 0;

        entityPlayer.PlayerModel.Animator.Play(fallId);
        base.Enter(entityPlayer);
    }

    public override void Exit(EntityPlayer entityPlayer)
    {
        base.Exit(entityPlayer);
    }

    public override PlayerState HandleInput(EntityPlayer entityPlayer, IController controller)
    {
        // The ground check runs first, so a landing wins over a ledge grab on the same tick.
        if (entityPlayer.OnGround)
        {
            return GetLandState(entityPlayer);
        }

        if (entityPlayer.StateComponent.LedgeGrabState.TestForGrab(entityPlayer, controller))
        {
            return entityPlayer.StateComponent.LedgeGrabState;
        }

        float dTime = Time.fixedDeltaTime;

        // For example, with a fixedDeltaTime of 0.02, fifty ticks of falling leave fallTimer at
        // 1.0.
        entityPlayer.StateComponent.fallTimer += dTime;

        if (entityPlayer.InWater)
        {
            // The reset comes after the increment, so a tick in water ends at 0 rather than at one
            // timestep.
            entityPlayer.StateComponent.fallTimer = 0;
        }

        return base.HandleInput(entityPlayer, controller);
    }

    private PlayerState GetLandState(EntityPlayer entityPlayer)
    {
        return entityPlayer.StateComponent.LandState;
    }

    public override PlayerState GroundEnter(EntityPlayer entityPlayer)
    {
        return GetLandState(entityPlayer);
    }

    public override PlayerState JumpDown(EntityPlayer entityPlayer)
    {
        return TryJump(entityPlayer);
    }
}
