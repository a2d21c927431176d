using UnityEngine;

/// <summary>
/// A multi-tile block drawn from one picture of Width by Height tiles at the rect's place in the
/// sprite; each part shows its own tile. Subclasses add further pictures to its right.
/// </summary>
public class BlockModelSimpleMultiblock : BlockModel
{
    protected readonly BlockMultiblockBase Block;
    private readonly Rect rect;
    private Quad[] quads;

    public BlockModelSimpleMultiblock(string name, BlockMultiblockBase block, Rect rect) : base(name)
    {
        Block = block;
        this.rect = rect;
    }

    protected virtual int Pictures => 1;

    protected virtual int Picture(uint meta) => 0;

    public override void LoadIcons()
    {
        base.LoadIcons();
        int parts = Block.Width * Block.Height;
        quads = new Quad[Pictures * parts];
        for (int i = 0; i < quads.Length; i++)
        {
            int picture = i / parts, part = i % parts;
            quads[i] = TileQuad(rect.x + picture * rect.width + part % Block.Width, rect.y + part / Block.Width, Full);
        }
    }

    public override void GetQuads(QuadCollector collector, int drawOrder, uint meta, int renderLayer, uint hash)
    {
        collector.Add(quads[Picture(meta) * Block.Width * Block.Height + Block.Props.Part(meta)], drawOrder);
    }
}
