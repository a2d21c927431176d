using System;

/// <summary>
/// One block with one metadata value. States are made once per block and metadata while
/// Blocks.Init allows it, so they are compared by reference. StateIDs count up from 0, which air
/// takes, each time the window opens.
/// </summary>
public class BlockState
{
    private static bool allowNewBlockStates;
    private static ushort nextStateID;

    public static bool AllowNewBlockStates {
        get => allowNewBlockStates;
        set {
            allowNewBlockStates = value;
            if (value) nextStateID = 0;
        }
    }

    public Block Block { get; }
    public byte Metadata { get; }
    public ushort StateID { get; }
    public ushort BlockID => Block.ID;
    public BlockPropertySet PropertySet => Block.PropertySet;

    public BlockState(Block block, byte metadata)
    {
        if (!AllowNewBlockStates) {
            throw new Exception("Block states can only be made while blocks are set up");
        }
        Block = block;
        Metadata = metadata;
        StateID = nextStateID++;
    }

    public BlockShape GetBlockShape(World world, BlockPos blockPos) => Block.GetBlockShape(world, blockPos, this);

    public void OnNeighborChanged(World world, BlockPos blockPos, Surround.Enum dir) => Block.OnNeighborChanged(world, blockPos, this, dir);

    public Sound GetBlockStepSound(World world, EntityPlayer player, BlockPos blockPos) => Block.GetBlockStepSound(world, player, blockPos, this);

    /// <summary>
    /// Sent over the network; server and client set up the same blocks in the same order, so the
    /// StateIDs agree.
    /// </summary>
    public uint ConvertToInt() => StateID;

    public static BlockState FromInt(uint data) => Blocks.GetBlockStateByID((ushort)data);

    public override string ToString() => Block + ":" + Metadata;
}
