/*
 * Keeps a block-aligned entity's position in its own BlockPos state instead of the base Vector2
 * state, so Position is always derived from BlockPos and both are saved under the "pos" key as a
 * byte array. The model is moved whenever BlockPos is set or the model is created. On clients, the
 * block underneath gets a chance to configure the entity once it joins the world.
 */
using Assets.Scripts.Entity;
using Assets.Scripts.Entity.EntityState;
using UnityEngine;

/// <summary> Block entity, used for special tiles. </summary>
public class BlockEntity : EntityBase
{
    protected EntityBlockPos blockPosState;

    public BlockEntity(World world) : base(world)
    {
        blockPosState = (EntityBlockPos)EntityState.AddState(new BlockPos());
        // After state is loaded, going through the BlockPos setter also moves the model to the
        // loaded position.
        blockPosState.AddLoadListener(() => BlockPos = blockPosState.Value);
    }

    protected override void SetupModel()
    {
        base.SetupModel();

        if (Model != null)
            Model.Position = BlockPos.Vector2;
    }

    public override BlockPos BlockPos
    {
        get { return blockPosState.Value; }
        set
        {
            blockPosState.SetValue(value);
            if (Model != null)
                Model.Position = value.Vector2;
        }
    }

    public override Vector2 Position
    {
        get { return BlockPos.Vector2; }
        // Keeps the current layer, so assigning a Vector2 moves the block without changing its
        // layer.
        set { BlockPos = new BlockPos(value, 0).WithLayer(BlockPos.Layer); }
    }

    public override void OnAddedToWorld(World world)
    {
        base.OnAddedToWorld(world);

        if (!world.Game.IsServer)
            SetupClient(world);
    }

    /// <summary> Called on the client when the world is loaded.
    /// Used to set up any client animations or sounds. </summary>
    /// <param name="world"></param>
    public virtual void SetupClient(World world)
    {
        var block = world.GetBlockState(BlockPos).Block;
        // Only a block implementing IBlockEntityProvider configures the client entity; any other
        // block leaves it unchanged.
        if (block is IBlockEntityProvider)
            ((IBlockEntityProvider) block).SetupClientBlockEntity(world, this);
    }

    public override NBTCompound Write(NBTCompound nbt)
    {
        base.Write(nbt);
        return nbt;
    }

    public override void Read(NBTCompound nbt)
    {
        base.Read(nbt);
    }

    protected override void ReadPos(NBTCompound nbt)
    {
        if (nbt.GetTypeForKey("pos") == NBTType.List) //HACK: Backwards-compatibility
        {
            Debug.Log("Deprecated NBT type for BlockEntity");
            base.ReadPos(nbt);
            return;
        }

        blockPosState.Deserialize(nbt.ByteArray("pos"));
    }

    protected override void WritePos(NBTCompound nbt)
    {
        nbt["pos"] = new NBTByteArray(blockPosState.Serialize());
    }
}
