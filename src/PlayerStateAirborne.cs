/*
 * Sets the player's horizontal velocity while airborne; HandleInput runs it with the fixed
 * timestep and then defers to PlayerStateBase for facing and further input handling. Only
 * Velocity.x is written; Velocity.y is carried over unchanged.
 */
using UnityEngine;
using Assets.Scripts.Controllers;

public class PlayerStateAirborne : PlayerStateBase
{
    const float PLAYER_AIR_DRAG = 0.9f;

    public PlayerStateAirborne(PlayerStateType type, string name) : base(type, name) { }

    public override PlayerState HandleInput(EntityPlayer entityPlayer, IController controller)
    {
        float deltaTime = Time.fixedDeltaTime;
        HandleXMovement(entityPlayer, controller, deltaTime);
        return base.HandleInput(entityPlayer, controller);
    }

    public void HandleXMovement(EntityPlayer entityPlayer, IController controller, float deltaTime)
    {
        var model = entityPlayer.PlayerModel;

        float speed = model.Velocity.x;
        float dir = controller.Motion.X;

        float delta = dir * entityPlayer.PhysicsComponent.playerSpeed;

        // Drag 0.9 applies when no direction is held or the input differs from MathHelper.Sign of
        // the current speed; otherwise the factor is 1.
        float drag = (dir == 0 || dir != MathHelper.Sign(speed)) ? PLAYER_AIR_DRAG : 1f;

        if (entityPlayer.InWater)
        {
            drag *= entityPlayer.PhysicsComponent.WaterRunDrag;
        }

        // Half the player speed, signed by input, used as a minimum starting speed.
        var moment = dir * entityPlayer.PhysicsComponent.playerSpeed * 0.5f;

        // When pressing a direction, start from at least half the player speed.
        if (dir != 0 || MathHelper.Sign(moment) == MathHelper.Sign(speed))
        {
            if (Mathf.Abs(speed) < Mathf.Abs(moment))
            {
                speed = moment;
            }
        }

        // Example with playerSpeed 10, dir 1, speed 2, deltaTime 0.02: speed rises to 5, then 5 +
        // 10 * 0.02 = 5.2, times drag 1 stays 5.2, inside the clamp of -10 to 10.
        speed += delta * deltaTime;
        speed *= drag;

        // Keeps air speed within plus or minus playerSpeed whatever drag or the boost did.
        speed = Mathf.Clamp(speed, -entityPlayer.PhysicsComponent.playerSpeed, entityPlayer.PhysicsComponent.playerSpeed);

        // Apply motion
        model.Velocity = new Vector2(speed, model.Velocity.y);
    }
}
