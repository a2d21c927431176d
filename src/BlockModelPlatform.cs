/// <summary>
/// One tile for each of the sixteen shape, direction, railing and rail layer combinations, in
/// metadata order.
/// </summary>
public class BlockModelPlatform : BlockModel
{
    private Quad[] quads;

    public BlockModelPlatform(string name, BlockPlatform platform) : base(name)
    {
    }

    public override void LoadIcons()
    {
        base.LoadIcons();
        quads = TileRow(16);
    }

    public override void GetQuads(QuadCollector collector, int drawOrder, uint meta, int renderLayer, uint hash) => collector.Add(quads[meta & 0xF], drawOrder);
}
