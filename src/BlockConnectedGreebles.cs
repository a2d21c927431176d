/*
 * Adds a second 8-bit mask to connected textures. This mask marks neighbours that are not
 * connected but whose block reports greebles. Both masks are built in one pass over the
 * surrounding positions and written into extended metadata.
 */
using System;
using UnityEngine;

public abstract class BlockConnectedGreebles : BlockConnected
{
    protected BlockConnectedGreebles(string name) : base(name) { }

    public override BlockProperties CreateProperties() => new Properties(this);

    public override uint GetExtMetadata(World world, BlockPos blockPos, BlockState blockState) => BuildConnectionBits(world, blockPos, blockState, base.GetExtMetadata(world, blockPos, blockState));

    protected override uint BuildConnectionBits(World world, BlockPos blockPos, BlockState thisState, uint blockProperties)
    {
        int conn = 0, greeble = 0;
        foreach (Surround.Enum surroundEnum in Surround.Values)
        {
            BlockState thatState = world.GetBlockState(blockPos.Offset(surroundEnum));
            bool canConnectTo = CanConnectTo(thisState, thatState);
            conn |= canConnectTo ? (128 >> (int)surroundEnum) : 0;
            // A greeble bit is set only when the connection bit for the same direction is clear,
            // so the two masks never overlap. For example, an unconnected neighbour at index 2
            // whose block has greebles sets greeble bit 32.
            greeble |= (!canConnectTo) && thatState.Block.HasGreebles() ? (128 >> (int)surroundEnum) : 0;
        }
        var props = (Properties)BlockProperties;
        props.Conn(ref blockProperties, (byte)conn);
        props.Greeble(ref blockProperties, (byte)greeble);
        return blockProperties;
    }

    /// <summary>
    /// Blocks of this family therefore count as greeble sources when they sit next to a block they
    /// do not connect to.
    /// </summary>
    public override bool HasGreebles() => true;

    public class Properties : BlockConnected.Properties
    {
        public const string GREEBLE = "greeble";

        protected readonly BlockProperty greebleProp;

        public Properties(Block block) : base(block)
        {
            greebleProp = PropertySet.AddExt(GREEBLE, 8);
        }

        public byte Greeble(uint raw) => (byte)greebleProp.Get(raw);
        public void Greeble(ref uint raw, byte value) => greebleProp.Set(ref raw, value);
    }
}
