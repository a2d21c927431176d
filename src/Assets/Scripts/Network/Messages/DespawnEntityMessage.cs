/*
 * Encodes the id of an entity to despawn as a 20-byte frame: 2-byte header, a length fixed at 16,
 * then the id bytes.
 */
using System;
using System.IO;

namespace Assets.Scripts.Network.Messages
{
    public class DespawnEntityMessage : BaseMessage
    {
        public override MessageHeader Header => MessageHeader.DespawnEntity;

        public override ushort PayloadLength => 16;

        public Guid EntityId { get; set; }

        public static DespawnEntityMessage Deserialize(byte[] data)
        {
            byte[] guid = new byte[16];
            // The id starts at offset 4, past header and length; input shorter than 20 bytes makes
            // Array.Copy throw.
            Array.Copy(data, 4, guid, 0, 16);
            return new DespawnEntityMessage()
            {
                EntityId = new Guid(guid)
            };
        }

        public override byte[] Serialize()
        {
            byte[] data;
            var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write((ushort)Header);
                writer.Write(PayloadLength);
                // ToByteArray and the Guid(byte[]) constructor share a byte order, so the id
                // round-trips unchanged.
                writer.Write(EntityId.ToByteArray());
                data = stream.ToArray();
            }
            stream.Close();
            return data;
        }
    }
}
