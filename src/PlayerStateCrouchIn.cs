/*
 * Grounded state for starting a crouch. Entering plays the same "crouch" clip as the crouch state.
 * Each input tick checks three things in order: releasing down returns the uncrouch state; walking
 * toward the facing side returns the slide state if it allows a slide; otherwise horizontal
 * velocity decays and the grounded base handles the rest. A jump press while down is held and
 * CanDrop passes returns the drop state, so the player falls through the floor from a crouch.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

/// <summary>
/// Should immediately fall through floors, but not through walls
/// Should fall through jump-down floors, very slowly
/// </summary>
public class PlayerStateCrouchIn : PlayerStateGrounded
{
    private const string CROUCHIN = "crouch";

    private static readonly int crouchInId = GetValueHash(CROUCHIN);

    public PlayerStateCrouchIn() :
        base(PlayerStateType.CrouchIn, CROUCHIN)
    { }

    private const float PLAYER_SLIDE_DRAG = 0.95F;

    public override void Enter(EntityPlayer entityPlayer)
    {
        entityPlayer.PlayerModel.Animator.Play(crouchInId);

        base.Enter(entityPlayer);
    }

    public override void Exit(EntityPlayer entityPlayer)
    {
        base.Exit(entityPlayer);
    }

    public override PlayerState HandleInput(EntityPlayer entityPlayer, IController controller)
    {
        if (!controller.Motion.Down)
        {
            return entityPlayer.StateComponent.CrouchOutState;
        }

        if (controller.Motion.Walk)
        {
            int faceDirValue = entityPlayer.FaceDir.X();
            // Motion.X must equal the facing sign from FaceDir.X(). Pushing away from the facing
            // side never slides and falls through to the drag below.
            if (controller.Motion.X == faceDirValue && entityPlayer.StateComponent.SlideState.CanSlide(entityPlayer))
            {
                return entityPlayer.StateComponent.SlideState;
            }
        }

        ModelEntityPlayer player = entityPlayer.PlayerModel;
        float vX = player.Velocity.x;
        float drag = PLAYER_SLIDE_DRAG;
        if (entityPlayer.InWater)
        {
            drag *= entityPlayer.PhysicsComponent.WaterRunDrag;
        }

        // Drag shrinks speed by 5% per tick, more in water. For example, a vX of 4 becomes 3.8,
        // then 3.61. The clamp then caps the result at plus or minus playerSpeed.
        vX *= drag;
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
        if (!entityPlayer.Controller.Motion.Down || !entityPlayer.CanDrop())
        {
            // Null means the jump press causes no transition, which happens when down is not held
            // or CanDrop fails.
            return null;
        }

        return entityPlayer.StateComponent.DropState;
    }
}
