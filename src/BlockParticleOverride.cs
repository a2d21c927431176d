/*
 * Holds a two-color particle gradient and a base particle count for block particle hooks. The
 * count is scaled by energy and truncated, so Count 3 at energy 0.5 gives 1.
 */
using UnityEngine;

public class BlockParticleOverride
{
    private readonly Color[] colors = new[] { Color.white, Color.clear };

    public virtual void ParticleColor(World world, BlockPos blockPos, BlockState blockState, Color[] colors)
    {
        colors[0] = Colors[0];
        colors[1] = Colors[1];
    }

    public virtual int GetParticleCount(World world, BlockPos blockPos, BlockState blockState, float energy) => (int)(Count * energy);

    public int Count { get; set; }

    public Color[] Colors {
        get => colors;
        set {
            // Missing entries fall back to white and clear. The backing array is kept and only its
            // two entries are overwritten.
            colors[0] = (value.Length > 0) ? value[0] : Color.white;
            colors[1] = (value.Length > 1) ? value[1] : Color.clear;
        }
    }
}
