using UnityEngine;

/// <summary>
/// Draws a block from its sprite in the block atlas. A sprite is laid out in tiles of one block
/// (TILE pixels), counted from its bottom-left; the ext metadata picks the tiles to draw.
/// </summary>
public abstract class BlockModel
{
    public const int TILE = 16;
    protected static readonly Rect Full = new Rect(0, 0, 1, 1);

    protected readonly string Name;
    private RectInt sprite;

    protected BlockModel(string name)
    {
        Name = name;
    }

    /// <summary>
    /// Runs once every block is set up, and makes the quads the model draws.
    /// </summary>
    public virtual void LoadIcons()
    {
        sprite = BlockSpriteAtlas.GetRect(Name);
    }

    public virtual int GetLayerCount(uint meta) => 1;

    public abstract void GetQuads(QuadCollector collector, int drawOrder, uint meta, int renderLayer, uint hash);

    /// <summary>
    /// A quad over the given area of the block, showing the same area of the tile at (x, y).
    /// </summary>
    protected Quad TileQuad(float x, float y, Rect area)
    {
        var pixels = new Rect(sprite.x + (x + area.x) * TILE, sprite.y + (y + area.y) * TILE, area.width * TILE, area.height * TILE);
        return new Quad(BlockSpriteAtlas.GetIcon(pixels), area);
    }

    /// <summary>
    /// One whole-block quad for each tile of the row y.
    /// </summary>
    protected Quad[] TileRow(int count, int y = 0)
    {
        var quads = new Quad[count];
        for (int x = 0; x < count; x++)
        {
            quads[x] = TileQuad(x, y, Full);
        }
        return quads;
    }
}
