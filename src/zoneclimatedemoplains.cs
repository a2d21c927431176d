/// <summary>
/// Plains climate: one registered plains biome, returned for every block.
/// </summary>
public class ZoneClimateDemoPlains : ZoneClimate
{
    public ZoneClimateDemoPlains(uint seed) : base(seed)
    {
        this.seed = seed;
    }

    public override void SetupBiomes(BiomeProvider bp)
    {
        bp.AddBiome(Registry<Biome>.Reg["plains"]);
    }
}
