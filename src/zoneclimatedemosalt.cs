/*
 * Salt flats climate: it uses the desert's parallax layout, salt flats down to y -20, and mushroom
 * cave below wherever a fractal noise is positive.
 */
using System.Collections.Generic;
using AccidentalNoise;

public class ZoneClimateDemoSalt : ZoneClimate
{
    public ZoneClimateDemoSalt(uint seed) : base(seed)
    {
        this.seed = seed;
    }

    public override void AddParallaxes(SceneryManager s)
    {
        s.AddParallaxLayer("1", 0.03125f).YOffset = -3f;
        s.AddParallaxLayer("2", 0.0625f).YOffset = -5f;
        s.AddParallaxLayer("canyon", 0.125f).YOffset = -6f;
        s.AddParallaxLayer("dunes", 0.25f).YOffset = -7f;
        s.AddParallaxLayer("dirt_transition", 0.8f).YOffset = -60f;
    }

    public override void SetupBiomes(BiomeProvider bp)
    {
        NoiseBase BiomeMushroomCave = NoiseModulesGlobal.BiomeFractal(1.0);
        bp.AddBiome(Registry<Biome>.Reg["saltflats"]);
        bp.AddBiome(Registry<Biome>.Reg["mushroomcave"]);
        // Each lookup wraps the single noise created in SetupBiomes in a one-element list.
        bp.delGetBiomes = (BiomeProvider b, BlockPos p) => GetBiome(b, new List<NoiseBase> { BiomeMushroomCave }, p);
    }

    public override Biome GetBiome(BiomeProvider bp, List<NoiseBase> noises, BlockPos pos)
    {
        double x = pos.X;
        double y = pos.Y;
        NoiseBase noiseBase = noises[0];
        // Index 0 is saltflats and index 1 is mushroomcave, matching AddBiome order.
        Biome defaultBiome = bp.biomes[0];
        Biome caveBiome = bp.biomes[1];
        if (y >= -20.0)
            return defaultBiome;
        // The threshold here is 0 rather than the canyon's 0.5, so a block at y -30 with noise 0.2
        // becomes mushroom cave.
        if (noiseBase.Get(x, y) > 0.0)
            return caveBiome;
        return defaultBiome;
    }
}
