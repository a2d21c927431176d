/*
 * Creates a zone's climate from its seed, then the biome provider from the climate, and the World
 * last, because World reads the zone's Seed while it is being constructed.
 */
using UnityEngine;

public class Zone : IWorldProvider
{
    public Planet Planet;

    public IBiomeProvider BiomeProvider { get; }

    public World World { get; }

    public bool CanDropChunk(ChunkPos chunkPos)
    {
        return true;
    }

    public ZoneClimate Climate { get; set; }

    public uint Seed { get; } = 4;

    public Zone(Planet planet) {
        Planet = planet;
        Climate = CreateClimate();
        BiomeProvider = Climate.CreateBiomeProvider();
        World = new World(this);
    }
    
    private ZoneClimate CreateClimate()
    {
        return new ZoneClimateDemoCanyon(Seed);
    }
}
