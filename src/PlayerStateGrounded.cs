/*
 * Grounded player state that delays the switch to falling: leaving the ground arms a countdown
 * that HandleInput decrements on each call, and the fall state is returned when it reaches zero
 * unless landing clears it first.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

public class PlayerStateGrounded : PlayerStateBase
{
    /// <summary>
    /// Number of HandleInput calls after GroundExit before the fall state is returned; with 7, the
    /// seventh call returns FallState.
    /// </summary>
    private const int PLAYER_FALL_COUNTER = 7;
    
    public PlayerStateGrounded(PlayerStateType type, string name) : base(type, name) { }

    public override void Exit(EntityPlayer entityPlayer)
    {
        // Clears the countdown so a pending fall does not carry into the next state.
        entityPlayer.StateComponent.fallCounter = 0;
        base.Exit(entityPlayer);
    }

    public override PlayerState HandleInput(EntityPlayer entityPlayer, IController controller)
    {
        if (entityPlayer.StateComponent.fallCounter > 0)
        {
            entityPlayer.StateComponent.fallCounter--;
            if (entityPlayer.StateComponent.fallCounter == 0)
            {
                return entityPlayer.StateComponent.FallState;
            }
        }

        return base.HandleInput(entityPlayer, controller);
    }

    public override PlayerState GroundEnter(EntityPlayer entityPlayer)
    {
        entityPlayer.StateComponent.fallCounter = 0;
        // Null keeps the current state.
        return null;
    }

    public override PlayerState GroundExit(EntityPlayer entityPlayer)
    {
        entityPlayer.StateComponent.fallCounter = PLAYER_FALL_COUNTER;
        return null;
    }

    public override PlayerState JumpDown(EntityPlayer entityPlayer)
    {
        return TryJump(entityPlayer);
    }
}
