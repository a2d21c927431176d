/// <summary>
/// The stone's own model underneath, then the ore's tile over it.
/// </summary>
public class BlockModelOre : BlockModel
{
    private readonly BlockStone stone;
    private Quad ore;

    public BlockModelOre(string name, BlockStone stone) : base(name)
    {
        this.stone = stone;
    }

    public override void LoadIcons()
    {
        base.LoadIcons();
        // The overlay is the first tile of the ore's own sprite, over the whole block.
        ore = TileQuad(0, 0, Full);
    }

    public override int GetLayerCount(uint meta) => 2;

    public override void GetQuads(QuadCollector collector, int drawOrder, uint meta, int renderLayer, uint hash)
    {
        if (renderLayer == 0)
        {
            // Layer 0 is drawn by the stone's model, passed the ore's own metadata and hash, so
            // the stone beneath follows them.
            stone.Model.GetQuads(collector, drawOrder, meta, 0, hash);
        }
        else
        {
            // Any layer other than 0 adds the ore tile on top.
            collector.Add(ore, drawOrder);
        }
    }
}
