/*
 * Entity state value holding a uint, serialized as its 4 bytes in BitConverter's machine byte
 * order.
 */
using System;

namespace Assets.Scripts.Entity.EntityState
{
    public class EntityUInt : EntityDataBase
    {
        public EntityUInt(EntityBase owner, ushort index) : base(owner, index)
        {

        }

        public uint Value
        {
            get => GetValue<uint>();
            set => SetValue(value);
        }

        override public byte[] Serialize()
        {
            return BitConverter.GetBytes(GetValue<uint>());
        }

        override public void Deserialize(byte[] bytes)
        {
            // Reads 4 bytes from offset 0, so the buffer must be at least that long.
            LoadValue(BitConverter.ToUInt32(bytes, 0));
        }
    }
}
