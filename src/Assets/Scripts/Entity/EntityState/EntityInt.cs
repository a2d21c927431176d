/*
 * Entity state value holding an int, serialized as its 4 bytes in BitConverter's machine byte
 * order.
 */
using System;

namespace Assets.Scripts.Entity.EntityState
{
    public class EntityInt : EntityDataBase
    {
        public EntityInt(EntityBase owner, ushort index) : base(owner, index)
        {

        }

        public int Value
        {
            get => GetValue<int>();
            set => SetValue(value);
        }

        override public byte[] Serialize()
        {
            return BitConverter.GetBytes(GetValue<int>());
        }

        override public void Deserialize(byte[] bytes)
        {
            // Reads 4 bytes from offset 0, so the buffer must be at least that long.
            LoadValue(BitConverter.ToInt32(bytes, 0));
        }
    }
}
