/*
 * Airborne state for dropping through a floor. Entering shrinks the player's capsule collider to a
 * small shape raised above the feet. Exit restores the full 0.5 by 1.8125 capsule and its offset.
 * After a short time it hands control to the fall state.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

public class PlayerStateDrop : PlayerStateAirborne
{
    protected readonly Vector2 playerCapsuleSize = new Vector2(0.5f, 1.8125f);
    protected readonly Vector2 playerCapsuleOffset = new Vector2(0.0f, -0.09375f);

    private const string drop = "drop";

    public PlayerStateDrop() :
        base(PlayerStateType.Drop, drop)
    { }

    public override void Enter(EntityPlayer entityPlayer)
    {
        // Don't collide with things
        CapsuleCollider2D capsule = entityPlayer.PlayerModel.GetComponent<CapsuleCollider2D>();
        // Both axes use the 0.5 width, making a 0.5 by 0.5 capsule, a circle. Its centre moves up
        // to y 1.0, away from the floor being dropped through.
        capsule.size = new Vector2(playerCapsuleSize.x, playerCapsuleSize.x);
        capsule.offset = new Vector2(playerCapsuleOffset.x, 1.0F);

        base.Enter(entityPlayer);
    }

    public override void Exit(EntityPlayer entityPlayer)
    {
        // Resume solid collision
        CapsuleCollider2D capsule = entityPlayer.PlayerModel.GetComponent<CapsuleCollider2D>();
        // These two fields repeat the collider's normal shape. Any change to the player's capsule
        // must be mirrored here, or leaving the drop will reset it to these values.
        capsule.size = playerCapsuleSize;
        capsule.offset = playerCapsuleOffset;

        base.Exit(entityPlayer);
    }

    public override PlayerState HandleInput(EntityPlayer entityPlayer, IController controller)
    {
        // StateTime is scaled by PhysicsHelper.FixedTime. Once the ratio exceeds 0.25 the fall
        // state takes over, and that transition is what restores the collider through Exit.
        if (entityPlayer.StateComponent.StateTime / PhysicsHelper.FixedTime > 0.25F)
        {
            return entityPlayer.StateComponent.FallState;
        }

        return base.HandleInput(entityPlayer, controller);
    }
}
