/*
 * Breaks one block by spawning each of its drops as item entities at the block position and
 * running the block's break hook and sound. It then prepares a colored particle burst, replaces
 * the block with air and finally emits the burst. PostInit must run before BreakBlock so that the
 * particle type id is resolved.
 */
using UnityEngine;

public class BlockBreakHandler
{
    private const string breakParticles = "particlebroken";
    private int particleBreakId;
    private readonly Color[] colorBuffer = new Color[2];

    public void PostInit()
    {
        this.particleBreakId = Game.Particles.GetTypeId(breakParticles);
    }

    public void BreakBlock(World world, EntityPlayer player, ItemStack holding, BlockPos blockPos)
    {
        var blockState = world.GetBlockState(blockPos);
        var block = blockState.Block;

        foreach (var item in block.GetDrops(world, blockPos, blockState))
        {
            EntityItem.SpawnItemInWorld(world, blockPos.Pos, item);
        }

        block.OnBreak(world, blockPos, blockState.Metadata);
        block.GetBlockBreakSound(world, player, blockPos, blockState)?.Play(blockPos.Vector2);

        // The particle hooks receive the world and the position, so they are called while the old
        // block is still in place, before SetBlockState clears it.
        var particle = this.BreakParticles(world, blockState, blockPos);

        world.SetBlockState(blockPos, Blocks.AIR, SetMode.Immediate | SetMode.NotifyNeighbors | SetMode.SendMultiplayer);

        particle?.Emit();
    }

    private ParticleBase BreakParticles(World world, BlockState blockState, BlockPos blockPos)
    {
        var energy = 1.0f;
        ParticleBroken particle = null;

        var count = blockState.Block.GetParticleCount(world, blockPos, blockState, energy);
        if (count > 0)
        {
            // The block's count is scaled by four. For example, a block reporting 5 gives a burst
            // of 20 particles.
            count = (int)(count * 4f);

            particle = Game.Particles.Get(particleBreakId) as ParticleBroken;
            if (particle != null)
            {
                blockState.Block.ParticleColor(world, blockPos, blockState, colorBuffer);
                particle.SetGradient(colorBuffer);
                particle.Count = (short)count;
                particle.Position = blockPos.Vector2;

                return particle;
            }
        }

        return null;
    }
}
