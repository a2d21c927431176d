/// <summary>
/// A slope with one shape bit shows that ramp's tile (in SlopeTile order); with more it is a full
/// block, tile 4.
/// </summary>
public class BlockModelSlope : BlockModel
{
    private readonly BlockSlope slope;
    private Quad[] quads;

    public BlockModelSlope(string name, BlockSlope slope) : base(name)
    {
        this.slope = slope;
    }

    public override void LoadIcons()
    {
        base.LoadIcons();
        quads = TileRow(5);
    }

    public override void GetQuads(QuadCollector collector, int drawOrder, uint meta, int renderLayer, uint hash)
    {
        int tile = System.Array.IndexOf(new byte[] { 1, 2, 4, 8 }, slope.Props.Shape(meta));
        collector.Add(quads[tile < 0 ? 4 : tile], drawOrder);
    }
}
