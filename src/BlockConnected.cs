/*
 * Gives blocks connected textures by packing one bit into extended metadata for each surrounding
 * position the block can connect to. The neighbour scan runs each time extended metadata is
 * requested and builds on whatever the base class returns.
 */
using System;
using UnityEngine;

public abstract class BlockConnected : Block
{
    protected BlockConnected(string name) : base(name) { }

    public override BlockProperties CreateProperties() => new Properties(this);
    
    public override uint GetExtMetadata(World world, BlockPos blockPos, BlockState blockState) => BuildConnectionBits(world, blockPos, blockState, base.GetExtMetadata(world, blockPos, blockState));

    protected virtual uint BuildConnectionBits(World world, BlockPos blockPos, BlockState thisState, uint blockProperties)
    {
        // Each Surround value maps to bit 128 >> index, so index 0 sets 128 and index 7 sets 1.
        // The result fits the 8-bit conn property.
        int conn = 0;
        foreach (Surround.Enum surroundEnum in Surround.Values)
        {
            BlockState thatState = world.GetBlockState(blockPos.Offset(surroundEnum));
            bool canConnectTo = CanConnectTo(thisState, thatState);
            conn |= canConnectTo ? (128 >> (int)surroundEnum) : 0;
        }
        ((Properties)BlockProperties).Conn(ref blockProperties, (byte)conn);
        return blockProperties;
    }

    public override bool HasConnectedTexture() => true;

    public class Properties : BlockProperties
    {
        public const string CONN2 = "conn";

        protected readonly BlockProperty connProp;

        public Properties(Block block) : base(block)
        {
            // Eight extended bits, one per neighbour direction.
            connProp = PropertySet.AddExt(CONN2, 8);
        }

        public byte Conn(uint raw) => (byte)connProp.Get(raw);
        public void Conn(ref uint raw, byte value) => connProp.Set(ref raw, value);
    }
}
