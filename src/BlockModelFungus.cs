/// <summary>
/// One picture per variant.
/// </summary>
public class BlockModelFungus : BlockModelMultiblock
{
    /// <param name="glow">Glowing pixels are flagged in the texture itself, so this changes nothing here.</param>
    public BlockModelFungus(string name, BlockFungus block, int variations, bool glow) : base(name, block, variations)
    {
    }
}
