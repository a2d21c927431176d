/*
 * Updates one slot in a container on an entity: the entity id, a container id byte, a slot index
 * byte, then the slot's serialized bytes.
 */
using System.IO;

namespace Assets.Scripts.Network.Messages
{
    public class UpdateSlotMessage : BaseMessage
    {
        public const int GUID_SIZE = 16;

        public override MessageHeader Header => MessageHeader.UpdateSlot;

        /// <summary>
        /// 16 + 1 + 1 = 18 fixed bytes; a 30-byte slot gives 48.
        /// </summary>
        public override ushort PayloadLength => (ushort)(18 + Slot.Length);


        public System.Guid EntityId { get; set; }
        public byte ContainerId { get; set; }
        public byte Index { get; set; }
        /// <summary>
        /// Written as-is with no length of its own; its size comes from the payload length.
        /// </summary>
        public byte[] Slot { get; set; }


        public static UpdateSlotMessage Deserialize(byte[] data)
        {
            var stream = new MemoryStream(data);
            var reader = new BinaryReader(stream);

            reader.ReadBytes(2);//skip header
            ushort payloadLen = reader.ReadUInt16();//read payload length
            // Slot bytes are the payload minus 18, clamped at zero, so a bare 18-byte payload
            // yields an empty slot array.
            UpdateSlotMessage updateMessage = new UpdateSlotMessage()
            {
                EntityId = new System.Guid(reader.ReadBytes(GUID_SIZE)),
                ContainerId = reader.ReadByte(),
                Index = reader.ReadByte(),
                Slot = reader.ReadBytes(System.Math.Max(0, payloadLen - 18))
            };
            reader.Close();
            stream.Close();
            return updateMessage;

        }

        public override byte[] Serialize()
        {
            byte[] data;
            var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write((ushort)Header);
                writer.Write(PayloadLength);
                writer.Write(EntityId.ToByteArray());
                writer.Write(ContainerId);
                writer.Write(Index);
                writer.Write(Slot);
                data = stream.ToArray();
            }
            stream.Close();
            return data;
        }

    }
}
