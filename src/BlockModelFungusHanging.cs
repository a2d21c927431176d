/// <summary>
/// One tile per variant.
/// </summary>
public class BlockModelFungusHanging : BlockModel
{
    private readonly BlockFungusHanging block;
    private readonly int variations;
    private Quad[] quads;

    /// <param name="glow">Glowing pixels are flagged in the texture itself, so this changes nothing here.</param>
    public BlockModelFungusHanging(string name, BlockFungusHanging block, int variations, bool glow) : base(name)
    {
        this.block = block;
        this.variations = variations;
    }

    public override void LoadIcons()
    {
        base.LoadIcons();
        quads = TileRow(variations);
    }

    public override void GetQuads(QuadCollector collector, int drawOrder, uint meta, int renderLayer, uint hash) => collector.Add(quads[block.Props.Variant(meta)], drawOrder);
}
