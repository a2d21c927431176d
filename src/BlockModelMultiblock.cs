/*
 * The metadata's variant picks the picture; the base model lays out Variations pictures side by
 * side, each part its own tile.
 */
using UnityEngine;

/// <summary>
/// One picture per variant.
/// </summary>
public class BlockModelMultiblock : BlockModelSimpleMultiblock
{
    protected readonly int Variations;

    public BlockModelMultiblock(string name, BlockMultiblock block, int variations) : base(name, block, new Rect(0, 0, block.Width, block.Height))
    {
        Variations = variations;
    }

    protected override int Pictures => Variations;

    /// <summary>
    /// The constructor takes a BlockMultiblock, so this cast holds.
    /// </summary>
    protected override int Picture(uint meta) => ((BlockMultiblock)Block).Props.Variant(meta);
}
