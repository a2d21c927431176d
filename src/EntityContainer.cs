/// <summary>
/// Keeps a block's block entity in step with the block: the root part of a placed or loaded block
/// gets one unless its chunk already holds a live one (a loaded chunk adds its saved entities first),
/// and removing the block kills it.
/// </summary>
public class EntityContainer
{
    private readonly Block block;

    public EntityContainer(Block block)
    {
        this.block = block;
    }

    public void OnPlaced(World world, Chunk chunk, BlockPos blockPos, BlockState blockState, SetMode modeflags) => Create(world, chunk, blockPos, blockState);

    public void OnLoaded(World world, Chunk chunk, BlockPos blockPos, BlockState blockState) => Create(world, chunk, blockPos, blockState);

    public void OnPreRemove(World world, Chunk chunk, BlockPos blockPos, BlockState oldState, BlockState newState)
    {
        BlockEntity blockEntity = chunk.GetBlockEntity(blockPos);
        if (blockEntity != null)
        {
            blockEntity.Alive = false;
        }
    }

    private void Create(World world, Chunk chunk, BlockPos blockPos, BlockState blockState)
    {
        if (block.GetPart(world, blockPos, blockState) != 0 || chunk.GetBlockEntity(blockPos)?.Alive == true)
        {
            return;
        }
        // Clients get their block entities from the server, so nothing is built there.
        BlockEntity blockEntity = ((IBlockEntityProvider)block).CreateBlockEntity(world, blockPos);
        if (blockEntity != null)
        {
            world.AddEntity(blockEntity);
        }
    }
}
