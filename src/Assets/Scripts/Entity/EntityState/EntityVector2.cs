/*
 * Entity state value holding a Vector2, packed into 8 bytes: x in bytes 0 to 3 and y in bytes 4 to
 * 7, each in BitConverter's machine byte order.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Entity.EntityState
{
    public class EntityVector2 : EntityDataBase
    {
        public EntityVector2(EntityBase owner, ushort index) : base(owner, index)
        {

        }

        public Vector2 Value
        {
            get => GetValue<Vector2>();
            set => SetValue(value);
        }

        override public byte[] Serialize()
        {
			byte[] byteArray = new byte[sizeof(float) + sizeof(float)]; // 8 bytes

            // Iterating over a property *seems* slow so don't
            Array.Copy(BitConverter.GetBytes(Value.x), 0, byteArray, 0, 4);
            Array.Copy(BitConverter.GetBytes(Value.y), 0, byteArray, 4, 4);

            return byteArray;
        }

        override public void Deserialize(byte[] bytes)
        {
            // Expects at least 8 bytes and rebuilds the vector in the same x-then-y order that
            // Serialize wrote.
            LoadValue(new Vector2(BitConverter.ToSingle(bytes, 0), BitConverter.ToSingle(bytes, 4)));
        }
    }
}
