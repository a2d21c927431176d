/// <summary>
/// A light whose block entity is a fire, flickering by default, and which is carried as a torch.
/// </summary>
public class BlockTorch : BlockLight
{
    public const string TORCH = "torch";

    public static ClassData<Block> ClassData => new(TORCH, (name, data) => SetBlockProperties(new BlockTorch(name), data));

    public BlockTorch(string name) : base(name)
    {
        beamType = FIRELIGHT;
    }

    public override BlockEntity CreateBlockEntity(World world, BlockPos blockPos) => (BlockEntity)Entities.Build(world, BlockEntityFire.FIRE, blockPos);

    public override ItemBlock CreateItemBlock() => new ItemBlockTorch(this);
}
