/// <summary>
/// The first tile over the whole block.
/// </summary>
public class BlockModelSimple : BlockModel
{
    private Quad quad;

    public BlockModelSimple(string name) : base(name)
    {
    }

    public override void LoadIcons()
    {
        base.LoadIcons();
        quad = TileQuad(0, 0, Full);
    }

    public override void GetQuads(QuadCollector collector, int drawOrder, uint meta, int renderLayer, uint hash) => collector.Add(quad, drawOrder);
}
