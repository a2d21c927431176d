/*
 * Entity state value holding a float, serialized as its 4 bytes in BitConverter's machine byte
 * order.
 */
using System;

namespace Assets.Scripts.Entity.EntityState
{
    public class EntityFloat : EntityDataBase
    {
        public EntityFloat(EntityBase owner, ushort index) : base(owner, index)
        {

        }

        public float Value
        {
            get => GetValue<float>();
            set => SetValue(value);
        }

        override public byte[] Serialize()
        {
            return BitConverter.GetBytes(GetValue<float>());
        }

        override public void Deserialize(byte[] bytes)
        {
            // Reads 4 bytes from offset 0, so the buffer must be at least that long.
            LoadValue(BitConverter.ToSingle(bytes, 0));
        }
    }
}
