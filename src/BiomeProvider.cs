/*
 * Holds a zone's biome list and its named global noises, and finds the biome for a block through a
 * delegate bound to the zone climate. Both constructors bind the biome lookup and parallax setup
 * to the ZoneClimate. The first also seeds its random generator from the zone seed at the zero
 * game coordinate. SetSeedToNoise pushes the seed into the biomes' noises and the global noises.
 * FillLambda walks a 16×16 chunk and calls the decorate lambda of whichever biome owns each block.
 */
using AccidentalNoise;
using PCGSharp;
using System;
using System.Collections.Generic;
using UnityEngine;


public class BiomeProvider : IBiomeProvider
{
    public ZoneClimate ZoneClimate {get; set;}

    public Dictionary<string, NoiseBase> globalNoises = new Dictionary<string, NoiseBase>();

    public List<Biome> biomes = new List<Biome>();

    public PCGSharp.PcgExtended r;
    public uint seed;

    public BiomeProvider(ZoneClimate zoneClimate)
    {
        ZoneClimate = zoneClimate;
        seed = zoneClimate.seed;
        // Derives the generator seed from the zone seed through SeedLib, using an all-zero
        // GameCoord and SeedType.Zone.
        r = new PCGSharp.PcgExtended(SeedLib.GetSeed(seed, new GameCoord(Vector2Int.zero, Vector2Int.zero, Vector2Int.zero), SeedType.Zone));
        // Passes null as the middle argument of the climate's GetBiome.
        delGetBiomes = delegate (BiomeProvider b, BlockPos p) { return zoneClimate.GetBiome(b, null, p); };
        delParallax = zoneClimate.AddParallaxes;
    }
    /// <summary>
    /// Takes the seed and generator as given rather than deriving them.
    /// </summary>
    public BiomeProvider(ZoneClimate zoneClimate, uint seed, PCGSharp.PcgExtended r)
    {
        ZoneClimate = zoneClimate;
        this.seed = seed;
        this.r = r;
        delGetBiomes = delegate (BiomeProvider b, BlockPos p) { return zoneClimate.GetBiome(b, null, p); };
        delParallax = zoneClimate.AddParallaxes;
    }

    public DelGetBiome delGetBiomes;
    public Action<SceneryManager> delParallax;

    public void AddBiome (Biome biome)
    {
        biomes.Add(biome);
    }

    public void AddGlobalNoise(string name, NoiseBase noise)
    {
        // Dictionary.Add throws ArgumentException if the name is already present.
        globalNoises.Add(name, noise);
    }

    public void AddParallaxes(SceneryManager sceneryManager)
    {
        delParallax(sceneryManager);
    }

    /// <summary>
    /// Noises added after this call keep their old seed. Global noises are seeded inside the biome
    /// loop, so with an empty biome list they are not seeded at all.
    /// </summary>
    public void SetSeedToNoise ()
    {
        uint s = seed;

        foreach (Biome b in biomes)
        {
            foreach(NoiseBase n in b.noisesTerrain)
            {
                n.SetSeed(s);
            }
            foreach (NoiseBase n in b.noisesCave)
            {
                n.SetSeed(s);
            }
            foreach (NoiseBase n in b.noisesOre)
            {
                n.SetSeed(s);
            }
            foreach (KeyValuePair<string, NoiseBase> pair in globalNoises)
            {
                pair.Value.SetSeed(s);
            }

        }
    }

    public NoiseBase GetGlobalNoise(string str)
    {
        // Throws KeyNotFoundException for an unknown name.
        return globalNoises[str];
    }

    /// <summary>
    /// Creates the white noise on first request; later calls return that same instance.
    /// </summary>
    public NoiseBase GetWhiteNoise()
    {
        if (globalNoises.ContainsKey("White Noise"))
        {
            return globalNoises["White Noise"];
        }
        else
        {
            globalNoises.Add("White Noise", NoiseModulesGlobal.WhiteNoise ());
            return globalNoises["White Noise"];
        }
    }

    public Biome GetBiome(BlockPos blockPos)
    {
        return delGetBiomes(this, blockPos);
    }

    public Biome GetSurfaceBiome(int x)
    {
        return delGetBiomes(this, new BlockPos(x, 0, BlockLayer.FG));
    }

    public void FillStone(Chunk chunk)
    {
    }

    /// <summary>
    /// Looks up the biome separately for each block, so one chunk can mix the decorate rules of
    /// several biomes; chunk.BlockPos is treated as the corner and offsets 0..15 are added to it.
    /// </summary>
    public void FillLambda(Chunk chunk)
    {
        BlockPos chunkPos = chunk.BlockPos;
        for (int y = 0; y < 16; y++)
        {
            for (int x = 0; x < 16; x++)
            {
                GetBiome(new BlockPos(chunkPos.X + x, chunkPos.Y + y, BlockLayer.FG))
                .lambdaDecorate(chunkPos.X + x, chunkPos.Y + y, chunk, this);
            }
        }
    }

    /// <summary>
    /// The biome at the chunk centre (offset 8, 8) decorates the whole chunk.
    /// </summary>
    public void Decorate(Chunk chunk)
    {
        GetBiome(chunk.BlockPos.Offset(8, 8)).Decorate(chunk);
    }

}
