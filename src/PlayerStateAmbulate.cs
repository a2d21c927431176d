using System;
using Assets.Scripts.Controllers;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Walking movement on the ground: input handling, ramp motion, high slides and footstep particles.
/// </summary>
public class PlayerStateAmbulate : PlayerStateGrounded
{
    protected static readonly int directionId = GetValueHash("direction");
    private const string direction = "direction";
    protected const float PLAYER_SLIDE_DRAG = 0.7F;
    private const string stepParticles = "particleimpact";
    protected readonly int animId;
    protected int particleHitId = Game.Particles.GetTypeId(stepParticles);
    /// <summary>
    /// Two-colour buffer reused for every footstep gradient instead of allocating each step.
    /// </summary>
    private readonly Color[] colorBuffer = new Color[2];

    public PlayerStateAmbulate(PlayerStateType type, string name, string animName) : base(type, name)
    {
        this.animId = GetValueHash(animName);
    }

    public override void Enter(EntityPlayer entityPlayer)
    {
        entityPlayer.PlayerModel.Animator.Play(animId);
        base.Enter(entityPlayer);
    }

    public override void Exit(EntityPlayer entityPlayer)
    {
        ModelEntityPlayer model = entityPlayer.PlayerModel;
        // Zeroing direction on exit stops the walk blend from carrying over into the next state.
        model.Animator.Play(animId);
        model.SetValue(directionId, 0);
        base.Exit(entityPlayer);
    }

    public override PlayerState HandleInput(EntityPlayer entityPlayer, IController controller)
    {
        // Without walk input: idle on the ground, otherwise fall.
        if (!controller.Motion.Walk)
        {
            return entityPlayer.OnGround ? entityPlayer.StateComponent.IdleState : entityPlayer.StateComponent.FallState;
        }
        // transition out if trying to go opposite of movement
        bool sneak = controller.Sneak;
        PlayerState result = HandleToolLock(entityPlayer, controller, sneak, out bool walkingBackwards);
        if(result != null)
        {
            return result;
        }
        Vector2 velocity = entityPlayer.Velocity;
        float absVel = Mathf.Abs(velocity.x);
        if (controller.Motion.Down) 
        {
            // Slides only above 3 horizontal speed in either direction and when SlideState allows
            // it; otherwise crouches.
            return entityPlayer.StateComponent.SlideState.CanSlide(entityPlayer) && absVel > 3F ? 
                (PlayerState)entityPlayer.StateComponent.SlideState : entityPlayer.StateComponent.CrouchState;
        }
        
        // Climbing a one-block ledge: lift by 0.75 and push 1.5 times input X sideways, e.g. X =
        // -1 adds -1.5.
        if (controller.Motion.Up && TestForHighSlide(entityPlayer))
        {
            entityPlayer.Position += Vector2.up * 0.75F;
            // Add velocity in pressed direction
            entityPlayer.Velocity += new Vector2(controller.Motion.X * 1.5F, 0);
            return entityPlayer.StateComponent.SlideState;
        }
        float dt = Time.fixedDeltaTime;
        int walkDirection = controller.Motion.X;
        // Drag factor is 1 only while input matches the velocity sign. Stopping or reversing
        // multiplies speed by 0.7 each tick, and water run drag makes that 0.35.
        float acceleration = walkDirection * Acceleration(entityPlayer, sneak);
        // Watch out for stop and reverse intentions
        float slowDrag = walkDirection != 0 && walkDirection == MathHelper.Sign(velocity.x) ? 1 : PLAYER_SLIDE_DRAG;
        // Water adds extra drag when running
        if (entityPlayer.InWater)
        {
            slowDrag *= entityPlayer.PhysicsComponent.WaterRunDrag;
        }

        float speedLimit = SpeedLimit(entityPlayer, sneak);
        // detect constant speeds such as mining speed limit, if going less than those speeds, jump to the fixed speed
        float constantSpeed = walkDirection * ConstantVelocity(entityPlayer, sneak);
        // Snaps up to the constant speed when moving slower in the same direction, e.g. constant
        // 9, velocity 4 becomes 9.
        if (MathHelper.SameSign(constantSpeed, velocity.x) && Mathf.Abs(velocity.x) < Mathf.Abs(constantSpeed))
        {
            velocity.x = constantSpeed;
        }

        // Handle ramps for the player 
        if (entityPlayer.PhysicsComponent.RampAngle == 0)
        {
            // With velocity 4, input -1, acceleration 9 and dt 0.02: 4 - 0.18 = 3.82, times 0.7
            // gives 2.674, then clamped to ±speedLimit.
            velocity.x += acceleration * dt;
            velocity.x *= slowDrag;
            velocity.x = Mathf.Clamp(velocity.x, -speedLimit, speedLimit);
        }
        else
        {
            // How fast is player moving
            float magnitude = velocity.magnitude;
            // On a ramp, the speed is capped first, then redirected along RampNormal. The normal
            // is flipped when the input sign differs from the normal's x sign, which counts as
            // uphill.
            acceleration = Mathf.Abs(acceleration);
            magnitude = Mathf.Clamp(magnitude, 0, speedLimit);
            // Get the normal for the direction we intended to go
            Vector2 normal = entityPlayer.PhysicsComponent.RampNormal;
            bool goingDown = (int)Mathf.Sign(walkDirection) == (int)Mathf.Sign(normal.x);
            // If going up a slope, flip the normal to calculate the new vel
            if (!goingDown)
            {
                normal *= -1;
            }
            
            // Update and apply the direction relative to the ramp
            velocity = normal * magnitude;
            velocity += normal * acceleration * dt;
            // Add gravity if going down a slope 
            if (goingDown)
            {
                // Gravity is added only when going down, pulling the player onto the slope.
                velocity.y += PhysicsHelper.Gravity * dt;
            }

            // Let friction and other things affect
            velocity *= slowDrag;
        }
         

        // The animation uses absVel from before this tick's update. Walking backwards negates it
        // and halves it unless sneaking.
        entityPlayer.Velocity = velocity;
        float playerAnimationScalar = AnimScalar(entityPlayer, sneak);
        playerAnimationScalar *= !sneak & walkingBackwards ? 0.5F : 1;

        entityPlayer.PlayerModel.SetValue(directionId, Mathf.Abs(absVel * playerAnimationScalar) * (walkingBackwards ? -1 : 1));
        return base.HandleInput(entityPlayer, controller);
    }

    /// <summary>
    /// Allows tools to lock the player walking backwards
    /// </summary>
    /// <param name="entityPlayer"></param>
    /// <param name="controller"></param>
    /// <param name="sneak"></param>
    /// <param name="walkingBackwards"></param>
    /// <returns></returns>
    public virtual PlayerState HandleToolLock(EntityPlayer entityPlayer, IController controller, bool sneak, out bool walkingBackwards)
    {
        walkingBackwards = false;
        return null;
    }

    /// <summary>
    /// Default is movement speed
    /// </summary>
    public virtual float SpeedLimit(EntityPlayer entityPlayer, bool sneak ) { return entityPlayer.PhysicsComponent.playerSpeed; }
    
    
    /// <summary>
    /// Default is movement speed
    /// </summary>
    public virtual float Acceleration(EntityPlayer entityPlayer, bool sneak) { return entityPlayer.PhysicsComponent.playerSpeed; }

    /// <summary>
    /// When the player goes under this velocity, they will experience the same acceleration as the constant velocity
    /// </summary>
    /// <param name="entityPlayer"></param>
    /// <param name="sneak"></param>
    /// <returns></returns>
    public virtual float ConstantVelocity(EntityPlayer entityPlayer, bool sneak) { return entityPlayer.PhysicsComponent.playerSpeed; }


    /// <summary>
    /// How much the animation speed should correspond with velocity, 1 is normal 0 is no increase
    /// </summary>
    public virtual float AnimScalar(EntityPlayer entityPlayer, bool sneak) { return 1; }
    public virtual void OnFootstep(EntityPlayer entityPlayer, bool front) { CollisionParticles(entityPlayer); }

    /// <summary>
    /// The amount of energy the player steps down with when the player is walking
    /// </summary>
    /// <param name="entityPlayer"></param>
    /// <returns></returns>
    public virtual float StepEnergy(EntityPlayer entityPlayer) { return 0; }

    /// <summary>
    /// If the player is facing a single block wall, and moving into it, they are propelled upwards onto it
    /// </summary>
    /// <param name="entityPlayer"></param>
    /// <returns></returns>
    public bool TestForHighSlide(EntityPlayer entityPlayer)
    {
        // Probes 0.3125 ahead, half a unit below the position, on the default layer only.
        const float handHeight = -0.5F;
        const float handDistance = 0.3125F;
        World world = entityPlayer.World;
        BlockRayCast hitResult = BlockRayCast.RayCast(world,entityPlayer.Position + new Vector2(0, handHeight), entityPlayer.FaceDir.V(), handDistance, 1 << LayerHelper.Default);

        if (!hitResult.Result.collider) return false; 

        BlockPos head = entityPlayer.BlockPos;
        BlockPos topHead = head + Vector2Int.up;
        BlockPos blockPos = head + entityPlayer.FaceDir.V();
        BlockPos blockEyes = blockPos.Up();
        BlockPos blockFeet = blockPos.Down();
        
        // The block ahead at body level must be empty, the block below it solid, and either the
        // one above it or the one over the player's head solid.
        return (world.IsFullBlock(blockEyes) || world.IsFullBlock(topHead)) && 
            world.IsFullBlock(blockFeet) && 
            world.IsEmptyBlock(blockPos);

    }
    public void CollisionParticles(EntityPlayer entityPlayer)
    {
        World world = entityPlayer.World;
        // Verify that we are tapping the ground
        Vector2 footpad = entityPlayer.Position + new Vector2(0, -0.75F);
        // Starts 0.75 below the position and looks 0.5 further down with layer mask 1.
        BlockRayCast  hitRes = BlockRayCast.RayCast(world,footpad, Vector2.down, 0.5F, 1);
        if (!hitRes.Result.collider) return;

        BlockPos blockPos = hitRes.BlockPos;
        BlockState groundBlock = hitRes.BlockState;
        float energy = StepEnergy(entityPlayer);
        // Adjust particle count by the amount of energy of the step
        int toSpawn = groundBlock.Block.GetParticleCount(world, blockPos, groundBlock, energy);
        // Zero means this surface and step energy give no particles. StepEnergy defaults to 0.
        if (toSpawn > 0)
        {
            ParticleBase particle = Game.Particles.Get(particleHitId);
            
            if(particle != null){
                groundBlock.Block.ParticleColor(world, blockPos, groundBlock, colorBuffer);
                particle.SetGradient(colorBuffer);
                particle.Count = (short)toSpawn;
                // Particles spawn one unit below the position, at foot level.
                particle.Position = entityPlayer.Position - new Vector2(0, 1);
                particle.Emit();
            }
           

        }
    }
}
