/*
 * Holds the behaviour shared by player states: turning the player to face input, switching
 * gravity, drag and sounds when entering or leaving water, and small helpers that pick the next
 * state. Derived states such as the airborne state call HandleInput through base so facing is
 * handled before the PlayerState logic.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

//sends to state based functions.
public class PlayerStateBase : PlayerState
{
    public PlayerStateBase(PlayerStateType type, string name) : base(type, name) { }

    public override PlayerState HandleInput(EntityPlayer entityPlayer, IController controller)
    {
        // While the carry handler locks direction, facing follows LookDir and movement input
        // cannot turn the player.
        if (entityPlayer.CarryHandler.LockDirection())
        {
            entityPlayer.FaceDir = entityPlayer.LookDir;
        }
        else if (controller.Motion.Left && entityPlayer.FaceDir == Dir.Right)
        {
            entityPlayer.FaceDir = Dir.Left;
        }
        else if (controller.Motion.Right && entityPlayer.FaceDir == Dir.Left)
        {
            entityPlayer.FaceDir = Dir.Right;
        }

        return base.HandleInput(entityPlayer, controller);
    }

    public override PlayerState WaterEnter(EntityPlayer entityPlayer)
    {
        // Water settings come from the physics component; WaterExit resets them to gravity 1 and
        // drag 0.
        entityPlayer.GravityScale = entityPlayer.PhysicsComponent.WaterGravityScale;
        entityPlayer.Drag = entityPlayer.PhysicsComponent.WaterDrag;
        // The splash result is passed on so the entry sound effects know whether a splash was
        // spawned.
        bool createSplash = CreateSplash(entityPlayer);
        entityPlayer.EnterWaterSoundEffects(createSplash);
        return null;
    }

    public override PlayerState WaterExit(EntityPlayer entityPlayer)
    {
        entityPlayer.GravityScale = 1f;
        entityPlayer.Drag = 0f;
        entityPlayer.ExitWaterSoundEffects();
        return null;
    }

    private bool CreateSplash(EntityPlayer entityPlayer)
    {
        // A splash is spawned only when falling faster than 1 unit per second.
        if (entityPlayer.Velocity.y < -1f)
        {
            var position = entityPlayer.Position;
            // Snaps the splash to a whole height: y 3.9 gives floor(4.025) = 4, while y 3.5 gives
            // 3.
            position.y = Mathf.Floor(position.y + 0.125f);
            EntitySplash entitySplash = (EntitySplash)Entities.BuildAddToWorld(entityPlayer.World, "splash", position, true);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Speed clamp against current speed.
    /// </summary>
    /// <param name="vel">velocity</param>
    /// <param name="scale">SpeedScale default is 1</param>
    public float SpeedClamp(EntityPlayer entityPlayer, float vel, float scale = 1f)
    {
        // With playerSpeed 8 and scale 0.5, velocity is held within -4 to 4.
        return Mathf.Clamp(vel, -entityPlayer.PhysicsComponent.playerSpeed * scale, entityPlayer.PhysicsComponent.playerSpeed * scale);
    }

    public PlayerState Ambulate(EntityPlayer entityPlayer, IController controller)
    {
        // Holding Sneak selects the walk state; otherwise the run state.
        if (!controller.Sneak)
            return entityPlayer.StateComponent.RunState;
        else
            return entityPlayer.StateComponent.WalkState;
    }

    public PlayerState TryJump(EntityPlayer entityPlayer)
    {
        // Returns null when the player cannot jump, otherwise the jump state.
        if (!entityPlayer.CanJump())
            return null;
        else
            return entityPlayer.StateComponent.JumpState;
    }
}
