/*
 * Running state built on PlayerStateAmbulate, passing "run" for both of its names. It falls back
 * to the step state when horizontal speed nearly stops. HandleToolLock switches to the walk state
 * when sneaking, or when the carried item locks direction and the input points away from LookDir.
 * It supplies a fixed speed of 0.35 times playerSpeed, a fixed animation scalar of 0.1, a footstep
 * sound on each step, and a step energy of 1.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

public class PlayerStateRun : PlayerStateAmbulate
{
    private const string run = "run";

    public PlayerStateRun() :
        base(PlayerStateType.Run, run, run)
    { }

    public override PlayerState HandleInput(EntityPlayer entityPlayer, IController controller)
    {
        // Below 0.05 units of horizontal speed in either direction, running hands back to the step
        // state.
        if (Mathf.Abs(entityPlayer.Velocity.x) < 0.05F)
        {
            return entityPlayer.StateComponent.StepState;
        }

        return base.HandleInput(entityPlayer, controller);
    }

    public override PlayerState HandleToolLock(EntityPlayer entityPlayer, IController controller, bool sneak, out bool walkingBackwards)
    {
        // Running never reports walking backwards. The walk state is returned instead in those
        // cases.
        walkingBackwards = false;
        if (!sneak)
        {
            if (entityPlayer.CarryHandler.LockDirection())
            {
                if (controller.Motion.FaceDir != entityPlayer.LookDir)
                {
                    return entityPlayer.StateComponent.WalkState;
                }
            }
            // Null leaves the run state unchanged.
            return null;
        }
        else
        {
            return entityPlayer.StateComponent.WalkState;
        }
    }

    private const float PLAYER_ANIMATION_SCALAR = 0.1F;

    public override float ConstantVelocity(EntityPlayer entityPlayer, bool sneak)
    {
        // The sneak flag is ignored. For example, a playerSpeed of 8 gives a constant 2.8.
        return entityPlayer.PhysicsComponent.playerSpeed * 0.35F;
    }

    public override float AnimScalar(EntityPlayer entityPlayer, bool sneak)
    {
        return PLAYER_ANIMATION_SCALAR;
    }

    public override void OnFootstep(EntityPlayer entityPlayer, bool front)
    {
        // The sound plays before the base footstep handling runs.
        entityPlayer.FootstepSound(front).Play(entityPlayer.FootPosition, entityPlayer.IsClientPlayer);

        base.OnFootstep(entityPlayer, front);
    }

    public override float StepEnergy(EntityPlayer entityPlayer)
    {
        return 1.0F;
    }
}
