/*
 * Moves the player at walking pace. Below the step threshold it drops to the step state. When not
 * sneaking it switches to running, unless a tool lock has the player walking backwards. Each
 * animation footstep event plays a footstep sound.
 */
using UnityEngine;
using Assets.Scripts.Controllers;

public class PlayerStateWalk : PlayerStateAmbulate
{
	private const string walk = "walk";

	private const float PLAYER_ANIMATION_SCALAR = 0.2f;

	public PlayerStateWalk()
		: base(PlayerStateType.Walk, walk, walk)
	{
	}

	public override PlayerState HandleInput(EntityPlayer entityPlayer, IController controller)
	{
		if (Mathf.Abs(entityPlayer.Velocity.x) < PlayerStateStep.threshhold) return entityPlayer.StateComponent.StepState;
		return base.HandleInput(entityPlayer, controller);
	}

	public override PlayerState HandleToolLock(EntityPlayer entityPlayer, IController controller, bool sneak, out bool walkingBackwards)
	{
		var toolLock = entityPlayer.CarryHandler.LockDirection();
		walkingBackwards = toolLock && controller.Motion.FaceDir != entityPlayer.LookDir;
		// Run is chosen when not sneaking and either no tool lock applies or the motion's facing
		// matches LookDir.
		return !sneak && (!toolLock || !walkingBackwards) ? entityPlayer.StateComponent.RunState : (PlayerState) null;
	}

	// footstep animation event hooks.
	public override void OnFootstep(EntityPlayer entityPlayer, bool front)
	{
		entityPlayer.FootstepSound(front).Play(entityPlayer.FootPosition, entityPlayer.IsClientPlayer);
		base.OnFootstep(entityPlayer, front);
	}

	public override float SpeedLimit(EntityPlayer entityPlayer, bool sneak)
	{
		var spd = entityPlayer.PhysicsComponent.playerSpeed;
		// With playerSpeed 10 the limit is 2.5 when sneaking and 4 otherwise; ConstantVelocity
		// halves these to 1.25 or 2.
		spd *= sneak ? 0.25f : 0.4f;
		return spd;
	}

	public override float Acceleration(EntityPlayer entityPlayer, bool sneak)
	{
		var spd = entityPlayer.PhysicsComponent.playerSpeed;
		// Acceleration is a third of playerSpeed whether or not the player sneaks.
		spd /= 3;
		return spd;
	}

	public override float ConstantVelocity(EntityPlayer entityPlayer, bool sneak)
	{
		return SpeedLimit(entityPlayer, sneak) * 0.5f;
	}

	public override float AnimScalar(EntityPlayer entityPlayer, bool sneak)
	{
		return PLAYER_ANIMATION_SCALAR;
	}

	public override float StepEnergy(EntityPlayer entityPlayer)
	{
		return 0.1f;
	}
}
