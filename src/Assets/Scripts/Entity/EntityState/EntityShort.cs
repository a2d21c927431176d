/*
 * Entity state value holding a short, serialized as its 2 bytes in BitConverter's machine byte
 * order.
 */
using System;

namespace Assets.Scripts.Entity.EntityState
{
    public class EntityShort : EntityDataBase
    {
        public EntityShort(EntityBase owner, ushort index) : base(owner, index)
        {

        }

        public short Value
        {
            get => GetValue<short>();
            set => SetValue(value);
        }

        override public byte[] Serialize()
        {
            return BitConverter.GetBytes(GetValue<short>());
        }

        override public void Deserialize(byte[] bytes)
        {
            // Reads 2 bytes from offset 0, so the buffer must be at least that long.
            LoadValue(BitConverter.ToInt16(bytes, 0));
        }
    }
}
