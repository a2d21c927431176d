/*
 * Entity state value holding one byte, serialized as a one-element array.
 */
namespace Assets.Scripts.Entity.EntityState
{
    public class EntityByte : EntityDataBase
    {
        public EntityByte(EntityBase owner, ushort index) : base(owner, index)
        {

        }

        public byte Value
        {
            get => GetValue<byte>();
            set => SetValue(value);
        }

        override public byte[] Serialize()
        {
            return new byte[] { GetValue<byte>() };
        }

        override public void Deserialize(byte[] bytes)
        {
            // Reads only the first byte. Loading fires the listeners without queueing a network
            // change.
            LoadValue(bytes[0]);
        }
    }
}
