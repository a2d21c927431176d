/*
 * Entity state value holding a ushort, serialized as its 2 bytes in BitConverter's machine byte
 * order.
 */
using System;

namespace Assets.Scripts.Entity.EntityState
{
    public class EntityUShort : EntityDataBase
    {
        public EntityUShort(EntityBase owner, ushort index) : base(owner, index)
        {

        }

        public ushort Value
        {
            get => GetValue<ushort>();
            set => SetValue(value);
        }

        override public byte[] Serialize()
        {
            return BitConverter.GetBytes(GetValue<ushort>());
        }

        override public void Deserialize(byte[] bytes)
        {
            // Reads 2 bytes from offset 0, so the buffer must be at least that long.
            LoadValue(BitConverter.ToUInt16(bytes, 0));
        }
    }
}
