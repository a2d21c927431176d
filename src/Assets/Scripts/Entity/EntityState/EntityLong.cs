/*
 * Entity state value holding a long, serialized as its 8 bytes in BitConverter's machine byte
 * order.
 */
using System;

namespace Assets.Scripts.Entity.EntityState
{
    public class EntityLong : EntityDataBase
    {
        public EntityLong(EntityBase owner, ushort index) : base(owner, index)
        {

        }

        public long Value
        {
            get => GetValue<long>();
            set => SetValue(value);
        }

        override public byte[] Serialize()
        {
            return BitConverter.GetBytes(GetValue<long>());
        }

        override public void Deserialize(byte[] bytes)
        {
            // Reads 8 bytes from offset 0, so the buffer must be at least that long.
            LoadValue(BitConverter.ToInt64(bytes, 0));
        }
    }
}
