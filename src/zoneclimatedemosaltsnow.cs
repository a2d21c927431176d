/*
 * Salt and snow climate: it has its own parallax offsets, saltsnow down to y -20, and mushroom
 * cave below wherever the shared noise is positive.
 */
using System.Collections.Generic;
using AccidentalNoise;

public class ZoneClimateDemoSaltSnow : ZoneClimate
{
    public ZoneClimateDemoSaltSnow(uint seed) : base(seed)
    {
        this.seed = seed;
    }

    public override void AddParallaxes(SceneryManager s)
    {
        s.AddParallaxLayer("1", 0.03125f).YOffset = 1f;
        s.AddParallaxLayer("2", 0.0625f).YOffset = -2f;
        s.AddParallaxLayer("canyon", 0.125f).YOffset = -2f;
        s.AddParallaxLayer("3", 0.25f).YOffset = -2f;
        s.AddParallaxLayer("dirt_transition", 0.8f).YOffset = -60f;
    }

    public override void SetupBiomes(BiomeProvider bp)
    {
		bp.AddBiome(Registry<Biome>.Reg["saltsnow"]);
		bp.AddBiome(Registry<Biome>.Reg["mushroomcave"]);
		// Samples NoiseInstances.MushroomCave instead of creating a noise here, so every provider
		// built from this climate uses that one noise object.
		bp.delGetBiomes = (BiomeProvider b, BlockPos p) => GetBiome(b, new List<NoiseBase> {NoiseInstances.MushroomCave}, p);
    }

    public override Biome GetBiome(BiomeProvider bp, List<NoiseBase> noises, BlockPos pos)
    {
        double x = pos.X;
        double y = pos.Y;
        NoiseBase noiseBase = noises[0];
        Biome defaultBiome = bp.biomes[0];
        Biome caveBiome = bp.biomes[1];
        // Blocks at exactly y -20 are still saltsnow, and caves only start below that depth.
        if (y >= -20.0)
            return defaultBiome;
        if (noiseBase.Get(x, y) > 0.0)
            return caveBiome;
        return defaultBiome;
    }
}
