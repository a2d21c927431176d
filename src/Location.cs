/// <summary>
/// Pairs a world with a block position inside it; both properties stay settable after construction.
/// </summary>
public class Location
{
    public World World { get; set; }

    public BlockPos BlockPos { get; set; }

    public Location(World world, BlockPos blockPos)
    {
        World = world;
        BlockPos = blockPos;
    }
}
