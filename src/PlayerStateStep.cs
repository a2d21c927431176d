/*
 * Handles a standing pause between movements. It hands control back to ambulation once horizontal
 * speed exceeds 0.05 and has the same sign as the input. Acceleration and constant velocity come
 * from the walk state when sneaking and from the run state otherwise.
 */
using UnityEngine;
using Assets.Scripts.Controllers;

public class PlayerStateStep : PlayerStateAmbulate
{
	new private const string step = "step";
	private const string idle = "idle";

	public PlayerStateStep()
		: base(PlayerStateType.Step, step, idle)
	{

	}

	public const float threshhold = 0.05f;

	public override PlayerState HandleInput(EntityPlayer entityPlayer, IController controller)
	{
		var myVelocity = entityPlayer.Velocity;
		if (myVelocity.x.Abs() > threshhold && MathHelper.SameSign(controller.Motion.X, myVelocity.x))
		{
			return Ambulate(entityPlayer, controller);
		}

		return base.HandleInput(entityPlayer, controller);
	}

	public override PlayerState HandleToolLock(EntityPlayer entityPlayer, IController controller, bool sneak, out bool walkingBackwards)
	{
		var toolLock = entityPlayer.CarryHandler.LockDirection();
		walkingBackwards = toolLock && controller.Motion.FaceDir != entityPlayer.LookDir;
		// Reports walkingBackwards but never asks for a state change of its own.
		return null;
	}

	private PlayerStateAmbulate StateBySneak(EntityPlayer entityPlayer, bool sneak)
	{
		return sneak ? entityPlayer.StateComponent.WalkState : entityPlayer.StateComponent.RunState;
	}

	public override float Acceleration(EntityPlayer entityPlayer, bool sneak)
	{
		return StateBySneak(entityPlayer, sneak).Acceleration(entityPlayer, sneak);
	}

	public override float ConstantVelocity(EntityPlayer entityPlayer, bool sneak)
	{
		return StateBySneak(entityPlayer, sneak).ConstantVelocity(entityPlayer, sneak);
	}
}
