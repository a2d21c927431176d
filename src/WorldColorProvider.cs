/*
 * Builds the color layer stack for a world and answers color lookups through its top layer. The
 * biome layer is built over the zone layer, and the planet and zone layers over the shared default
 * layer.
 */
using UnityEngine;
using PCGSharp;

public class WorldColorProvider
{
    public bool Dirty { get; set; }
    public float BGFade { get; set; } = 0.66f;

    public ColorLayerBiome colorLayerBiome;
    public ColorLayerZone colorLayerZone;
    public ColorLayerPlanet colorLayerPlanet;
    public ColorLayerDefault colorLayerDefault;
    private readonly World world;

    public WorldColorProvider(World world)
    {
        this.world = world;

        colorLayerDefault = ColorLayerDefault.Instance;
        colorLayerPlanet = new ColorLayerPlanet(colorLayerDefault);
        colorLayerZone = new ColorLayerZone(colorLayerDefault);
        colorLayerBiome = new ColorLayerBiome(colorLayerZone);

        var bgFadeId = ColorIDRegistry.GetColorID("bgfade");
        var bgHueId = ColorIDRegistry.GetColorID("bghue");
        var bgHueFade = ColorIDRegistry.GetColorID("bghuefade");

        // A 1×1×1 collector is set to the default bghue color at the origin and multiplied by
        // bgfade. The product is registered on the default layer as a static bghuefade color,
        // recomputed each time a provider is built.
        var collector = new ColorCollector(1, 1, 1);
        colorLayerDefault.GetColor(world, BlockPos.ORIGIN, bgHueId, collector, ColorCollector.SetOp, 0);
        colorLayerDefault.GetColor(world, BlockPos.ORIGIN, bgFadeId, collector, ColorCollector.MulOp, 0);

        var provider = new ColorProviderStatic(collector.colors[0, 0, 0]);
        colorLayerDefault.AddColor(bgHueFade, provider);
    }

    public void GetColor(BlockPos blockPos, int ColorID, ColorCollector collector, ColorOperation operation, int rampIndex = 0)
	{
        colorLayerBiome.GetColor(world, blockPos, ColorID, collector, operation, rampIndex);
    }

}
