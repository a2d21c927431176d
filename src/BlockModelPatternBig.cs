/// <summary>
/// Connected texture whose inner blocks, joined on all eight sides, show one of the four tiles of
/// row 1, picked by the position hash, so large areas are not one repeated tile.
/// </summary>
public class BlockModelPatternBig : BlockModelPatternMini
{
    private Quad[] inner;

    public BlockModelPatternBig(string name, BlockConnected.Properties props) : base(name, props)
    {
    }

    public override void LoadIcons()
    {
        base.LoadIcons();
        inner = TileRow(4, 1);
    }

    public override void GetQuads(QuadCollector collector, int drawOrder, uint meta, int renderLayer, uint hash)
    {
        if (Props.Conn(meta) == 255)
        {
            collector.Add(inner[hash % inner.Length], drawOrder);
        }
        else
        {
            base.GetQuads(collector, drawOrder, meta, renderLayer, hash);
        }
    }
}
