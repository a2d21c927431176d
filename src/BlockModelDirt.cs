/// <summary>
/// Dirt as a big pattern, with a second layer of grass when it has grass: a tile of row 2 chosen by
/// whether the grass runs on to the left (1) and right (2) neighbours.
/// </summary>
public class BlockModelDirt : BlockModelPatternBig
{
    private readonly BlockDirt.Properties dirtProps;
    private Quad[] grass;

    public BlockModelDirt(string name, BlockDirt.Properties props) : base(name, props)
    {
        dirtProps = props;
    }

    public override void LoadIcons()
    {
        base.LoadIcons();
        grass = TileRow(4, 2);
    }

    public override int GetLayerCount(uint meta) => dirtProps.Grass(meta) ? 2 : 1;

    public override void GetQuads(QuadCollector collector, int drawOrder, uint meta, int renderLayer, uint hash)
    {
        if (renderLayer == 1)
        {
            collector.Add(grass[(dirtProps.GrassLeft(meta) ? 1 : 0) + (dirtProps.GrassRight(meta) ? 2 : 0)], drawOrder);
        }
        else
        {
            base.GetQuads(collector, drawOrder, meta, renderLayer, hash);
        }
    }
}
