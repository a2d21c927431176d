/*
 * Grounded state entered on touching down. Entering plays the landing sound, plays the footstep
 * sound twice, plays the crouch clip, emits impact particles sized by the fall, and then zeroes
 * fallTimer. CollisionParticles casts down from below the player for a block, turns fall energy
 * into a scalar, and emits that block's coloured particles. HandleInput leaves on its first tick:
 * to crouch when down is held, to idle without walk input, and otherwise through Ambulate. The
 * two-argument constructor lets a subclass reuse this behaviour under another type and name.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

/// <summary>
/// Lowers Collider height temporarily when called
/// </summary>
public class PlayerStateLand : PlayerStateGrounded
{
    private const string land = "land";
    private const string crouch = "crouch";
    private const string landParticles = "particleimpact";

    /// <summary>
    /// The particle type id is looked up once per state instance, at construction.
    /// </summary>
    protected int particleHitId = Game.Particles.GetTypeId(landParticles);
    /// <summary>
    /// This buffer is reused on each landing. ParticleColor fills its two entries, which become the
    /// particle gradient.
    /// </summary>
    private readonly Color[] colorBuffer = new Color[2];
    private static readonly Sound soundJumpLand = Sound.GetByName("jumpLand");
    private static readonly int crouchId = GetValueHash(crouch);

    public PlayerStateLand() :
        this(PlayerStateType.Land, land)
    { }

    public PlayerStateLand(PlayerStateType type, string name) :
        base(type, name)
    { }

    public override void Enter(EntityPlayer entityPlayer)
    {
        soundJumpLand.Play(entityPlayer.FootPosition, entityPlayer.IsClientPlayer);

        Sound stepSound = entityPlayer.FootstepSound(true);
        stepSound.Play(entityPlayer.FootPosition, entityPlayer.IsClientPlayer);
        stepSound.Play(entityPlayer.FootPosition, 0.05F, entityPlayer.IsClientPlayer);

        entityPlayer.PlayerModel.Animator.Play(crouchId);

        CollisionParticles(entityPlayer);

        // Must set fallTimer to 0 after performing particles
        //  since fallTimer is used in particle math
        entityPlayer.StateComponent.fallTimer = 0;

        base.Enter(entityPlayer);
    }

    public void CollisionParticles(EntityPlayer entityPlayer)
    {
        World world = entityPlayer.World;
        // The cast starts 0.75 below the player's position and reaches 0.5 further down.
        Vector2 castPos = entityPlayer.Position + new Vector2(0, -0.75F);
        BlockRayCast rayCast = BlockRayCast.RayCast(world, castPos, Vector2.down, 0.5F, 1);

        // With no collider under the feet, no particles are emitted.
        if (rayCast.Result.collider != null)
        {
            BlockPos blockPos = rayCast.BlockPos;
            BlockState blockState = rayCast.BlockState;

            float impactJoules = ImpactJoules(entityPlayer);

            const float impactScalar = 1.0F / 3;
            // The cube root of the energy is divided by 12. For example, 1728 joules gives 12/12 =
            // 1.0, and 27 joules gives 0.25. The clamp holds the scalar between 0.25 and 5, so
            // energies above 216000 all give 5.
            float scalar = Mathf.Pow(impactJoules, impactScalar) / 12;
            scalar = Mathf.Clamp(scalar, 0.25F, 5.0F);

            // The block decides the count from the scalar. Zero or fewer emits nothing.
            int particleCount = blockState.Block.GetParticleCount(world, blockPos, blockState, scalar);

            if (particleCount > 0)
            {
                ParticleBase particle = Game.Particles.Get(particleHitId);

                if (particle != null)
                {
                    blockState.Block.ParticleColor(world, blockPos, blockState, colorBuffer);
                    particle.SetGradient(colorBuffer);

                    particle.Count = (short)particleCount;
                    particle.Speed = scalar;
                    // Particles start one unit below the player's position.
                    particle.Position = entityPlayer.Position - new Vector2(0, 1);
                    particle.Emit();
                }
            }
        }
    }

    public float ImpactJoules(EntityPlayer entityPlayer)
    {
        // The energy is computed from fallTimer, which is why Enter zeroes the timer only after
        // the particles.
        return PhysicsHelper.ImpactEnergy(entityPlayer.Mass, entityPlayer.StateComponent.fallTimer);
    }

    public override void Exit(EntityPlayer entityPlayer)
    {
        base.Exit(entityPlayer);
    }

    public override PlayerState HandleInput(EntityPlayer entityPlayer, IController controller)
    {
        // The landing never persists past this call: every branch returns a next state.
        if (controller.Motion.Down)
        {
            return entityPlayer.StateComponent.CrouchState;
        }
        else 
        {
            if (!controller.Motion.Walk)
            {
                return entityPlayer.StateComponent.IdleState;
            }

            return Ambulate(entityPlayer, controller);
        }

    }
}
