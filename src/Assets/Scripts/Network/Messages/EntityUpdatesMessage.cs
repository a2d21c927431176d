/*
 * Wraps an opaque block of entity update bytes in the header-and-length frame without looking
 * inside it.
 */
using System.IO;

namespace Assets.Scripts.Network.Messages
{
    public class EntityUpdatesMessage : BaseMessage
    {
        public override MessageHeader Header => MessageHeader.UpdateAllEntities;

        /// <summary>
        /// The payload is exactly Data, so its length is Data's byte count.
        /// </summary>
        public override ushort PayloadLength => (ushort)Data.Length;

        public byte[] Data { get; set; }

        public static EntityUpdatesMessage Deserialize(byte[] data)
        {
            var stream = new MemoryStream(data);
            var reader = new BinaryReader(stream);
            
            reader.ReadBytes(2);//skip header
            ushort payloadLen = reader.ReadUInt16();//read payload length
            // ReadBytes returns fewer bytes than payloadLen if the frame ends early, so Data can
            // be shorter than the header claims.
            EntityUpdatesMessage updateMessage = new EntityUpdatesMessage
            {
                Data = reader.ReadBytes(payloadLen)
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
                // Data follows the 4-byte prefix with nothing between them.
                writer.Write(Data);
                data = stream.ToArray();
            }
            stream.Close();
            return data;
        }
    }
}
