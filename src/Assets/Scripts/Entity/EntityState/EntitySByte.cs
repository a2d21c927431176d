/*
 * Entity state value holding an sbyte, sent as a single byte.
 */
namespace Assets.Scripts.Entity.EntityState
{
    public class EntitySByte : EntityDataBase
    {
        public EntitySByte(EntityBase owner, ushort index) : base(owner, index)
        {

        }

        public sbyte Value
        {
            get => GetValue<sbyte>();
            set => SetValue(value);
        }

        override public byte[] Serialize()
        {
            // The cast keeps the bit pattern: -1 goes out as 255, and Deserialize turns 255 back
            // into -1.
            return new byte[] { (byte)GetValue<sbyte>() };
        }

        override public void Deserialize(byte[] bytes)
        {
            LoadValue((sbyte)bytes[0]);
        }
    }
}
