/// <summary>
/// One picture per variant, followed by the snowy ones when the plant has them.
/// </summary>
public class BlockModelPlant : BlockModelMultiblock
{
    private readonly bool snow;

    public BlockModelPlant(string name, BlockPlant block, int variations, bool snow) : base(name, block, variations)
    {
        this.snow = snow;
    }

    protected override int Pictures => snow ? 2 * Variations : Variations;

    protected override int Picture(uint meta) => base.Picture(meta) + (snow && ((BlockPlant)Block).Props.Snowy(meta) ? Variations : 0);
}
