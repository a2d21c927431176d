/*
 * Entity state value holding a ulong, serialized as its 8 bytes in BitConverter's machine byte
 * order.
 */
using System;

namespace Assets.Scripts.Entity.EntityState
{
    public class EntityULong : EntityDataBase
    {
        public EntityULong(EntityBase owner, ushort index) : base(owner, index)
        {

        }

        public ulong Value
        {
            get => GetValue<ulong>();
            set => SetValue(value);
        }

        override public byte[] Serialize()
        {
            return BitConverter.GetBytes(GetValue<ulong>());
        }

        override public void Deserialize(byte[] bytes)
        {
            // Reads 8 bytes from offset 0, so the buffer must be at least that long.
            LoadValue(BitConverter.ToUInt64(bytes, 0));
        }
    }
}
