/*
 * Entity state value holding a double, serialized as its 8 bytes in BitConverter's machine byte
 * order.
 */
using System;

namespace Assets.Scripts.Entity.EntityState
{
    public class EntityDouble : EntityDataBase
    {
        public EntityDouble(EntityBase owner, ushort index) : base(owner, index)
        {

        }

        public double Value
        {
            get => GetValue<double>();
            set => SetValue(value);
        }

        override public byte[] Serialize()
        {
            return BitConverter.GetBytes(GetValue<double>());
        }

        override public void Deserialize(byte[] bytes)
        {
            // Reads 8 bytes from offset 0, so the buffer must be at least that long.
            LoadValue(BitConverter.ToDouble(bytes, 0));
        }
    }
}
