/*
 * Stores a BlockPos entity value and packs it into 9 bytes in BitConverter's machine byte order: X
 * in bytes 0 to 3, Y in bytes 4 to 7, and the layer as one byte at index 8.
 */
using System;

namespace Assets.Scripts.Entity.EntityState
{
    public class EntityBlockPos : EntityDataBase
    {
        public EntityBlockPos(EntityBase owner, ushort index) : base(owner, index)
        {

        }

        public BlockPos Value
        {
            get => GetValue<BlockPos>();
            set => SetValue(value);
        }

        override public byte[] Serialize()
        {
			byte[] byteArray = new byte[sizeof(int) + sizeof(int) + sizeof(byte)]; // 9 bytes

            Array.Copy(BitConverter.GetBytes(Value.X), 0, byteArray, 0, 4);
            Array.Copy(BitConverter.GetBytes(Value.Y), 0, byteArray, 4, 4);
            byteArray[8] = (byte)Value.Layer;

            return byteArray;
        }

        override public void Deserialize(byte[] bytes)
        {
            // Needs at least 9 bytes. Loading goes through LoadValue, so no network change is
            // queued and the load listeners run.
            LoadValue(new BlockPos(BitConverter.ToInt32(bytes, 0), BitConverter.ToInt32(bytes, 4), (BlockLayer)bytes[8]));
        }
    }
}
