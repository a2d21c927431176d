/// <summary>
/// Desert climate with one dunes biome, so the inherited GetBiome always returns dunes; its
/// parallax layers sit lower and include a dunes layer at 0.25.
/// </summary>
public class ZoneClimateDemoDesert : ZoneClimate
{
    public ZoneClimateDemoDesert(uint seed) : base(seed)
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
        bp.AddBiome(new BiomeDunes("dunes"));
    }
}
