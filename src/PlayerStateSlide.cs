/*
 * Runs the player's slide. Entering plays the slide animation, boosts horizontal speed when walk
 * input is held, and swaps the upright capsule for a low horizontal one. Exiting restores the
 * capsule, cuts speed to 30% and stamps the time that CanSlide checks. Each step, HandleInput
 * applies drag and then picks a crouch, fall or idle state from overlap probes above and below the
 * player. If none applies, it falls back to the grounded base logic.
 */
using UnityEngine;
using Assets.Scripts.Controllers;

public class PlayerStateSlide : PlayerStateGrounded
{
	private const string slide = "slide";
	private static readonly int slideId = PlayerState.GetValueHash(slide);

	protected readonly Vector2 playerCapsuleSize = new Vector2(0.5f, 1.8125f);
	protected readonly Vector2 playerCapsuleOffset = new Vector2(0, -0.09375f);

	private const float PLAYER_SLIDE_DRAG = 0.95f;
	private const float SLIDE_BOOST = 1.75f;
	private const float SPEED_PENALTY = 0.3f;
	private const float SCOOT_VELOCITY = 4.0f;
	private const float MIN_VELOCITY = 2.5f;

	private static readonly Sound slideSnd = Sound.GetByName("ply_slide");

	public PlayerStateSlide()
		: base(PlayerStateType.Slide, slide)
	{
		CarryVisible = false;
	}

	public override void Enter(EntityPlayer entityPlayer)
	{
		entityPlayer.PlayerModel.Animator.Play(slideId);
		if (entityPlayer.Controller?.Motion.Walk == true)
		{
			var velocity = entityPlayer.Velocity.x;
			velocity *= SLIDE_BOOST;
			// Example: x velocity 3 becomes 5.25 after the boost; the facing-direction scoot term
			// is then added, and SpeedClamp limits the sum.
			velocity += entityPlayer.FaceDir.X(SCOOT_VELOCITY);
			velocity = SpeedClamp(entityPlayer, velocity, SLIDE_BOOST);
			entityPlayer.Velocity = new Vector2(velocity, entityPlayer.Velocity.y);
			slideSnd.Play(entityPlayer.FootPosition, entityPlayer.IsClientPlayer);
		}

		var capsule = entityPlayer.PlayerModel.GetComponent<CapsuleCollider2D>();
		capsule.direction = CapsuleDirection2D.Horizontal;
		capsule.size = new Vector2(1.5f, 0.75f);
		capsule.offset = new Vector2(0, -0.625f);
		base.Enter(entityPlayer);
	}

	public override void Exit(EntityPlayer entityPlayer)
	{
		var capsule = entityPlayer.PlayerModel.GetComponent<CapsuleCollider2D>();
		capsule.direction = CapsuleDirection2D.Vertical;
		capsule.size = playerCapsuleSize;
		capsule.offset = playerCapsuleOffset;

		entityPlayer.Velocity = new Vector2(entityPlayer.Velocity.x * SPEED_PENALTY, entityPlayer.Velocity.y);
		// CanSlide refuses a new slide until 0.25 seconds of fixed time have passed after this.
		entityPlayer.StateComponent.lastSlideTime = Time.fixedTime;
		base.Exit(entityPlayer);
	}

	public override PlayerState HandleInput(EntityPlayer entityPlayer, IController controller)
	{
		var playerSlideDrag = PLAYER_SLIDE_DRAG;
		if (entityPlayer.InWater && HasOverhead(entityPlayer))
		{
			return entityPlayer.StateComponent.IdleState;
		}

		// add friction to slide
		var velX = entityPlayer.Velocity.x;
		// Drag applies once per call, so 10 becomes 9.5 and then 9.025.
		velX *= playerSlideDrag;
		velX = SpeedClamp(entityPlayer, velX, SLIDE_BOOST);
		entityPlayer.Velocity = new Vector2(velX, entityPlayer.Velocity.y);

		// leave slide when key is not pressed and has overhead
		var hasOverhead = HasOverhead(entityPlayer);
		if (!controller.Motion.Down && hasOverhead)
		{
			return entityPlayer.StateComponent.CrouchOutState;
		}

		var hasUnderdrop = HasUnderdrop(entityPlayer);
		if (!controller.Motion.Walk && hasUnderdrop)
		{
			entityPlayer.Position += Vector2.down * 0.5f;
			// Multiplying by Vector2.up zeroes the x velocity and keeps y.
			entityPlayer.Velocity *= Vector2.up;
			return entityPlayer.StateComponent.FallState;
		}

		// add boost if standing still
		if (velX.Abs() < MIN_VELOCITY)
		{
			if (hasOverhead)
			{
				return entityPlayer.StateComponent.CrouchState;
			}

			if (hasUnderdrop)
			{
				entityPlayer.Position += Vector2.down * 0.5f;
				return entityPlayer.StateComponent.CrouchState;
			}

			if (controller.Motion.Walk)
			{
				velX += controller.Motion.X * SCOOT_VELOCITY;
				velX = SpeedClamp(entityPlayer, velX, 1);
				entityPlayer.Velocity = new Vector2(velX, entityPlayer.Velocity.y);
				slideSnd.Play(entityPlayer.FootPosition, false);
			}
		}

		// begin falling
		if (entityPlayer.Velocity.y < -3f)
		{
			return entityPlayer.StateComponent.FallState;
		}

		return base.HandleInput(entityPlayer, controller);
	}

	public override bool CanJump(EntityPlayer entityPlayer)
	{
		return HasOverhead(entityPlayer);
	}

	public bool CanSlide(EntityPlayer entityPlayer)
	{
		if (!entityPlayer.Controller.Sneak && !entityPlayer.InWater
			&& entityPlayer.StateComponent.lastSlideTime + 0.25f < Time.fixedTime && entityPlayer.PhysicsComponent.RampAngle == 0)
		{
			var dir = entityPlayer.FaceDir.X();
			// Probes a 0.5 box placed 0.75 units ahead in the facing direction and 0.5 units below
			// the position. The result is true when nothing on layer mask 1 overlaps, or when the
			// collider found is used by an effector.
			return Physics2D.OverlapBox(entityPlayer.Position + new Vector2(0.75f * dir, -0.5f), new Vector2(0.5f, 0.5f), 0, 1)?.usedByEffector ?? true;
		}
		return false;
	}

	public bool HasOverhead(EntityPlayer entityPlayer)
	{
		// Returns false only when a collider on layer mask 1 overlaps and is not used by an
		// effector; HasUnderdrop uses the same box one unit lower.
		return Physics2D.OverlapBox(entityPlayer.Position, new Vector2(0.35f, 1.5f), 0, 1)?.usedByEffector ?? true;
	}

	public bool HasUnderdrop(EntityPlayer entityPlayer)
	{
		return Physics2D.OverlapBox(entityPlayer.Position + Vector2.down, new Vector2(0.35f, 1.5f), 0, 1)?.usedByEffector ?? true;
	}
}
