using UnityEngine;

/// <summary>
/// Connected texture drawn in quarters. Each quarter looks at its side, upper or lower and diagonal
/// neighbours and takes the same quarter of tile 0 (joins neither), 1 (joins the side), 2 (joins
/// above or below), 3 (joins both but not the diagonal) or 4 (joins all three).
/// </summary>
public class BlockModelPatternMini : BlockModel
{
    /// <summary>
    /// Per quarter (top-left, top-right, bottom-left, bottom-right): its area and its side, upper or
    /// lower and diagonal connection bits (see BlockConnected).
    /// </summary>
    private static readonly Rect[] areas = { new Rect(0, 0.5f, 0.5f, 0.5f), new Rect(0.5f, 0.5f, 0.5f, 0.5f), new Rect(0, 0, 0.5f, 0.5f), new Rect(0.5f, 0, 0.5f, 0.5f) };
    private static readonly int[,] bits = { { 16, 64, 128 }, { 8, 64, 32 }, { 16, 2, 4 }, { 8, 2, 1 } };

    protected readonly BlockConnected.Properties Props;
    private readonly Quad[,] quads = new Quad[4, 5];

    public BlockModelPatternMini(string name, BlockConnected.Properties props) : base(name)
    {
        Props = props;
    }

    public override void LoadIcons()
    {
        base.LoadIcons();
        for (int q = 0; q < 4; q++)
        {
            for (int tile = 0; tile < 5; tile++)
            {
                quads[q, tile] = TileQuad(tile, 0, areas[q]);
            }
        }
    }

    public override void GetQuads(QuadCollector collector, int drawOrder, uint meta, int renderLayer, uint hash)
    {
        int conn = Props.Conn(meta);
        for (int q = 0; q < 4; q++)
        {
            bool side = (conn & bits[q, 0]) != 0, vertical = (conn & bits[q, 1]) != 0;
            int tile = (side ? 1 : 0) + (vertical ? 2 : 0) + (side && vertical && (conn & bits[q, 2]) != 0 ? 1 : 0);
            collector.Add(quads[q, tile], drawOrder);
        }
    }
}
