/*
 * Carries the current world tick as a 12-byte message: a 2-byte header, a 2-byte payload length of
 * 8, then the 8-byte tick. BinaryWriter and BinaryReader both use little-endian order.
 */
using System.IO;

namespace Assets.Scripts.Network.Messages
{
    public class WorldMessage : BaseMessage
    {
        public override MessageHeader Header => MessageHeader.WorldInfo;

        public override ushort PayloadLength
        {
            get
            {
                // Equals the size of the long CurrentTick.
                return 8; // does not include the 2 bytes for the header and 2 bytes for the message length
            }
        }

        public long CurrentTick { get; set; }

        public static WorldMessage Deserialize(byte[] data)
        {
            var stream = new MemoryStream(data);
            var reader = new BinaryReader(stream);

            // The header and length are skipped without being checked. Input shorter than 12 bytes
            // makes ReadInt64 throw EndOfStreamException.
            _ = reader.ReadBytes(4); // Skip header
            var msg = new WorldMessage
            {
                CurrentTick = reader.ReadInt64(),
            };
            reader.Close();
            stream.Close();
            return msg;
        }

        public override byte[] Serialize()
        {
            using var stream = new MemoryStream();
            using var writer = new BinaryWriter(stream);
            // The field order here must match the read order in Deserialize.
            writer.Write((ushort)Header); // 2 bytes
            writer.Write(PayloadLength); // 2 bytes
            writer.Write(CurrentTick);
            byte[] serialized = stream.ToArray();
            stream.Close();
            return serialized;
        }
    }
}
