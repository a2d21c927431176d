/*
 * Grounded state for standing back up. Entering plays the "crouchout" clip. Each input tick goes
 * back to crouch-in if down is pressed again, hands walking input to Ambulate, and returns to idle
 * once StateTime passes 3. If none of these apply, horizontal velocity decays as in the crouch
 * states and the grounded base handles input.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

/// <summary>
/// Animation for uncrouching
/// </summary>
public class PlayerStateCrouchOut : PlayerStateGrounded
{
    private const string CROUCHOUT = "crouchout";

    private static readonly int crouchOutId = GetValueHash(CROUCHOUT);

    public PlayerStateCrouchOut() :
        base(PlayerStateType.CrouchOut, CROUCHOUT)
    { }

    private const float PLAYER_SLIDE_DRAG = 0.95F;

    public override void Enter(EntityPlayer entityPlayer)
    {
        entityPlayer.PlayerModel.Animator.Play(crouchOutId);
        base.Enter(entityPlayer);
    }

    /// <summary>
    /// Skips the animator to the end of the current animation - into the next frame
    /// </summary>
    /// <param name="entityPlayer"></param>
    private void SkipToEnd(EntityPlayer entityPlayer)
    {
        // animator.Update(0) evaluates pending Play calls without advancing time, so
        // GetCurrentAnimatorStateInfo reports the state just started. Playing that state on layer
        // 0 at normalized time 1 then jumps straight to its last frame.
        Animator animator = entityPlayer.PlayerModel.GetComponent<Animator>();
        // This requires us to update the player animations somewhat
        animator.Update(0);
        animator.Play(animator.GetCurrentAnimatorStateInfo(0).fullPathHash, 0, 1);
    }

    public override void Exit(EntityPlayer entityPlayer)
    {
        base.Exit(entityPlayer);
    }

    public override PlayerState HandleInput(EntityPlayer entityPlayer, IController controller)
    {
        if (controller.Motion.Down)
        {
            return entityPlayer.StateComponent.CrouchInState;
        }

        if (controller.Motion.Walk)
        {
            return Ambulate(entityPlayer, controller);
        }

        // This timeout is reached only while neither down nor walk is held, because both are
        // checked first.
        if (entityPlayer.StateComponent.StateTime > 3)
        {
            return entityPlayer.StateComponent.IdleState;
        }

        ModelEntityPlayer player = entityPlayer.PlayerModel;
        float vX = player.Velocity.x;
        float drag = PLAYER_SLIDE_DRAG;
        if (entityPlayer.InWater)
        {
            drag *= entityPlayer.PhysicsComponent.WaterRunDrag;
        }

        // Same 0.95 drag and clamp as the crouch states. For example, a vX of 2 becomes 1.9,
        // further reduced by WaterRunDrag when in water.
        vX *= drag;
        vX = Mathf.Clamp(vX,
                    -entityPlayer.PhysicsComponent.playerSpeed,
                    entityPlayer.PhysicsComponent.playerSpeed);
        player.Velocity = new Vector2(vX, player.Velocity.y);

        return base.HandleInput(entityPlayer, controller);
    }
}
