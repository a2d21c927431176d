/// <summary>
/// A block with no behaviour beyond that of Block itself.
/// </summary>
public class BlockDummy : Block
{
    public BlockDummy(string name) : base(name)
    {
    }
}
