/*
 * Canyon climate: blocks at y -20 or above are canyon, and deeper blocks become mushroom cave
 * where a fractal noise is above 0.5.
 */
using System.Collections.Generic;
using AccidentalNoise;

public class ZoneClimateDemoCanyon : ZoneClimate
{
    public ZoneClimateDemoCanyon(uint seed) : base(seed)
    {
        this.seed = seed;
    }

    public override void SetupBiomes(BiomeProvider bp)
    {
        NoiseBase BiomeMushroomCave = NoiseModulesGlobal.BiomeFractal(1.0);
        bp.AddBiome(Registry<Biome>.Reg["canyon"]);
        bp.AddBiome(Registry<Biome>.Reg["mushroomcave"]);
        // Kept as a global noise so that SetSeedToNoise seeds it with the zone seed.
        bp.AddGlobalNoise("mushroomcave", BiomeMushroomCave);
        // The delegate closes over this same noise instance, so GetBiome samples the object that
        // was registered as global noise.
        bp.delGetBiomes = (BiomeProvider b, BlockPos p) => GetBiome(b, new List<NoiseBase> { BiomeMushroomCave }, p);
    }

    public override Biome GetBiome(BiomeProvider bp, List<NoiseBase> noises, BlockPos pos)
    {
        double x = pos.X;
        double y = pos.Y;
        NoiseBase noiseBase = noises[0];
        // Indices follow AddBiome order: 0 is canyon and 1 is mushroomcave.
        Biome defaultBiome = bp.biomes[0];
        Biome caveBiome = bp.biomes[1];
        if (y >= -20.0)
            return defaultBiome;
        if (noiseBase.Get(x, y) > 0.5)
            return caveBiome;
        return defaultBiome;
    }
}
