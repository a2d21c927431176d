/// <summary>
/// Creates a block entity at a position, and sets one up client-side.
/// </summary>
public interface IBlockEntityProvider
{
	BlockEntity CreateBlockEntity(World world, BlockPos blockPos);

	void SetupClientBlockEntity(World world, BlockEntity blockEntity);
}
