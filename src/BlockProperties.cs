/// <summary>
/// Pairs a block with a new property set that lays out that block's metadata bits.
/// </summary>
public class BlockProperties
{
    public Block Block { get; }
    public BlockPropertySet PropertySet { get; }

    public BlockProperties(Block block) {
        Block = block;
        PropertySet = new BlockPropertySet(block);
    }
}
