/*
 * Airborne free-flight state. Entering zeroes vertical velocity, plays the jump clip and, when
 * grounded, adds a third of Gravity to vertical velocity and clears OnGround. Each tick, input
 * steers vertical velocity with damping, its magnitude is capped at playerSpeed, and a small sine
 * bob and a gravity step are added. Touching ground returns the land state, a jump press returns
 * the fall state, and Exit restores normal or water gravity scale.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

public class PlayerStateFly : PlayerStateAirborne
{
    private const string fly = "fly";
    private const string jump = "jump";

    private static readonly int jumpId = GetValueHash(jump);

    public PlayerStateFly() :
        base(PlayerStateType.Fly, fly)
    { }

    public override void Enter(EntityPlayer entityPlayer)
    {
        ModelEntityPlayer player = entityPlayer.PlayerModel;

        entityPlayer.Velocity = new Vector2(entityPlayer.Velocity.x, 0);

        player.Animator.Play(jumpId);

        if (entityPlayer.OnGround)
        {
            entityPlayer.Velocity += new Vector2(0, PhysicsHelper.Gravity / 3);
            entityPlayer.OnGround = false;
        }

        base.Enter(entityPlayer);
    }

    public override void Exit(EntityPlayer entityPlayer)
    {
        entityPlayer.GravityScale = (entityPlayer.InWater) ? entityPlayer.PhysicsComponent.WaterGravityScale : 1.0F;
        base.Exit(entityPlayer);
    }

    public override PlayerState HandleInput(EntityPlayer entityPlayer, IController controller)
    {
        Vector2 vel = entityPlayer.Velocity;

        // Worked example: with vel.y 2 and input Y 1, the value becomes 1.8, then 2.8, then is cut
        // to playerSpeed if 2.8 exceeds it.
        vel.y *= 0.9F;
        vel.y += controller.Motion.Y;
        // Taking Abs and then multiplying by Sign keeps the direction while capping the size.
        // Mathf.Sign returns 1 for 0, so zero stays zero.
        vel.y = Mathf.Clamp(Mathf.Abs(vel.y), 0, entityPlayer.PhysicsComponent.playerSpeed) * Mathf.Sign(vel.y);

        // This bob adds at most plus or minus 0.0625 per tick. Its period is 2π/6, about 1.05
        // seconds of Time.time.
        vel.y += Mathf.Sin(Time.time * 6) / 16;

        // The gravity step is added after the cap, so the final speed can exceed playerSpeed by
        // this amount plus the bob.
        vel.y += PhysicsHelper.Gravity * Time.fixedDeltaTime;

        entityPlayer.Velocity = vel;

        return base.HandleInput(entityPlayer, controller);
    }

    public override PlayerState GroundEnter(EntityPlayer entityPlayer)
    {
        return entityPlayer.StateComponent.LandState;
    }

    public override PlayerState JumpDown(EntityPlayer entityPlayer)
    {
        return entityPlayer.StateComponent.FallState;
    }
}
