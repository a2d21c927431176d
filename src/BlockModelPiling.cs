/// <summary>
/// One tile per set of joined neighbours (the Conn bits), in row 0, or row 1 when standing on a
/// full block.
/// </summary>
public class BlockModelPiling : BlockModel
{
    private readonly BlockPiling.Properties props;
    private Quad[][] quads;

    public BlockModelPiling(string name, BlockPiling.Properties props) : base(name)
    {
        this.props = props;
    }

    public override void LoadIcons()
    {
        base.LoadIcons();
        quads = new[] { TileRow(16, 0), TileRow(16, 1) };
    }

    public override void GetQuads(QuadCollector collector, int drawOrder, uint meta, int renderLayer, uint hash) => collector.Add(quads[props.SolidBelow(meta) ? 1 : 0][props.Conn(meta)], drawOrder);
}
