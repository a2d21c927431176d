using Assets.Scripts.Controllers;
using UnityEngine;

/// <summary>
/// Should immediately fall through floors, but not through walls
/// Should fall through jump-down floors, very slowly
/// </summary>
public class PlayerStateCrouch : PlayerStateGrounded
{
    private const string CROUCH = "crouch";

    /// <summary>
    /// The hash is computed once per class and shared by every player in this state.
    /// </summary>
    private static readonly int crouchId = GetValueHash(CROUCH);

    public PlayerStateCrouch() :
        base(PlayerStateType.Crouch, CROUCH)
    { }

    /// <summary>
    /// Per-step multiplier on horizontal speed, so speed decays geometrically: 4 becomes 3.8 after
    /// one step and about 2.4 after ten.
    /// </summary>
    private const float PLAYER_SLIDE_DRAG = 0.95F;

    public override void Enter(EntityPlayer entityPlayer)
    {
        entityPlayer.PlayerModel.Animator.Play(crouchId);
        base.Enter(entityPlayer);
    }

    public override void Exit(EntityPlayer entityPlayer)
    {
        base.Exit(entityPlayer);
    }

    public override PlayerState HandleInput(EntityPlayer entityPlayer, IController controller)
    {
        // Releasing down always leaves through the uncrouch state, ahead of any slide check.
        if (!controller.Motion.Down)
        {
            return entityPlayer.StateComponent.CrouchOutState;
        }

        if (controller.Motion.Walk)
        {
            int faceDirValue = entityPlayer.FaceDir.X();
            // Sliding starts only when the walk input points the way the player faces and the
            // slide state allows it.
            if (controller.Motion.X == faceDirValue && entityPlayer.StateComponent.SlideState.CanSlide(entityPlayer))
            {
                return entityPlayer.StateComponent.SlideState;
            }
        }

        ModelEntityPlayer player = entityPlayer.PlayerModel;
        float vX = player.Velocity.x;
        float drag = PLAYER_SLIDE_DRAG;
        // In water the two drags multiply, so a water drag of 0.5 gives 0.475 per step.
        if (entityPlayer.InWater)
        {
            drag *= entityPlayer.PhysicsComponent.WaterRunDrag;
        }

        vX *= drag;
        // The clamp caps speed at playerSpeed either way, even when a drag above one would speed
        // the player up.
        vX = Mathf.Clamp(vX,
                    -entityPlayer.PhysicsComponent.playerSpeed,
                    entityPlayer.PhysicsComponent.playerSpeed);
        player.Velocity = new Vector2(vX, player.Velocity.y);

        return base.HandleInput(entityPlayer, controller);
    }

    /// <summary>
    /// Perform input check
    /// This usually just starts the falling state....
    /// which will only progress if there's nothing solid under your feet
    /// </summary>
    /// <param name="entityPlayer"></param>
    public override PlayerState JumpDown(EntityPlayer entityPlayer)
    {
        // Returns null, meaning no change of state, unless down is still held and the player can
        // drop.
        if (!entityPlayer.Controller.Motion.Down || !entityPlayer.CanDrop())
        {
            return null;
        }

        return entityPlayer.StateComponent.DropState;
    }
}
