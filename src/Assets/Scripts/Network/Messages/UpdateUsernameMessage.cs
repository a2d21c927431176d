/*
 * Assigns a username to a player id. The name travels as UTF-8 bytes after the id, and its size is
 * worked out from the payload length.
 */
using System;
using System.IO;
using System.Text;

namespace Assets.Scripts.Network.Messages
{
    public class UpdateUsernameMessage : BaseMessage
    {
        public override MessageHeader Header => MessageHeader.SetUsername;

        /// <summary>
        /// UTF-8 byte count plus 16: "Ana" gives 19.
        /// </summary>
        public override ushort PayloadLength => (ushort)(Encoding.UTF8.GetByteCount(UserName) + 16);

        public Guid UserId { get; set; }

        public string UserName { get; set; }

        public static UpdateUsernameMessage Deserialize(byte[] data)
        {
            var stream = new MemoryStream(data);
            var reader = new BinaryReader(stream);

            reader.ReadBytes(2);//skip header
            ushort payloadLen = reader.ReadUInt16();//read payload length
            // The name's byte count is the payload length minus the 16 id bytes; no terminator or
            // separate name length is sent.
            UpdateUsernameMessage updateName = new UpdateUsernameMessage()
            {
                UserId = new Guid(reader.ReadBytes(16)),
                UserName = Encoding.UTF8.GetString(reader.ReadBytes(payloadLen - 16))

            };
            reader.Close();
            stream.Close();

            return updateName;
        }

        public override byte[] Serialize()
        {
            byte[] data;
            var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write((ushort)Header);
                writer.Write(PayloadLength);
                writer.Write(UserId.ToByteArray());
                // The name bytes end the payload, so the receiver uses the payload length to know
                // where they stop.
                writer.Write(Encoding.UTF8.GetBytes(UserName));
                data = stream.ToArray();
            }
            stream.Close();
            return data;
        }
    }
}
