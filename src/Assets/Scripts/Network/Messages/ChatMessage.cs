/*
 * Converts a chat line to and from a frame of a 2-byte header, a 2-byte payload length, the
 * sender's 16-byte id and the UTF-8 text. The sender id travels inside the payload.
 */
using System;
using System.IO;
using System.Text;

namespace Assets.Scripts.Network.Messages
{
    public class ChatMessage : BaseMessage
    {
        public override MessageHeader Header => MessageHeader.Chat;

        /// <summary>
        /// Counts UTF-8 bytes, not characters, plus 16 for the sender id: "hé" is 3 bytes, giving
        /// 19.
        /// </summary>
        public override ushort PayloadLength => (ushort)(Encoding.UTF8.GetByteCount(Message) + 16);

        public string Message { get; set; }

        public static ChatMessage Deserialize(byte[] data)
        {
            var stream = new MemoryStream(data);
            var reader = new BinaryReader(stream);

            reader.ReadBytes(2);//skip header
            ushort payloadLen = reader.ReadUInt16();//read payload length
            // The text length is the payload length minus the 16-byte id, clamped at zero so a
            // short length gives empty text instead of a negative count.
            ChatMessage message = new ChatMessage()
            {
                SendingPlayer = new Guid(reader.ReadBytes(16)),//read id
                Message = Encoding.UTF8.GetString(reader.ReadBytes(Math.Max(0, payloadLen - 16)))
            };
            reader.Close();
            stream.Close();
            return message;
        }

        public override byte[] Serialize()
        {
            byte[] data;
            var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream))
            {
                // Fields go out as header, length, id, text, the same order Deserialize reads them
                // back.
                writer.Write((ushort)Header);
                writer.Write(PayloadLength);
                writer.Write(SendingPlayer.ToByteArray());
                writer.Write(Encoding.UTF8.GetBytes(Message));
                data = stream.ToArray();
            }
            stream.Close();
            return data;
        }

        /// <summary>
        /// Trim lets leading spaces through, so "  /kick bob" still counts as a command.
        /// </summary>
        public bool IsCommand() => Message.Trim().StartsWith(@"/");
    }
}
