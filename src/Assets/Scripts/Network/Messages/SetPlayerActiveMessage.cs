/*
 * Sets a player active or inactive, sent as the player's id followed by a one-byte flag.
 */
using System;
using System.IO;

namespace Assets.Scripts.Network.Messages
{
    public class SetPlayerActiveMessage : BaseMessage
    {
        public override MessageHeader Header => MessageHeader.SetPlayerActive;

        /// <summary>
        /// 16 id bytes plus 1, since BinaryWriter writes a bool as a single byte.
        /// </summary>
        public override ushort PayloadLength => 17;

        public Guid PlayerId { get; set; }

        public bool Active { get; set; }

        public static SetPlayerActiveMessage Deserialize(byte[] data)
        {
            var stream = new MemoryStream(data);
            var reader = new BinaryReader(stream);

            reader.ReadBytes(2);//skip header
            ushort payloadLen = reader.ReadUInt16();//read payload length
            // ReadBoolean treats any nonzero byte as true, so only a zero byte reads back as
            // inactive.
            SetPlayerActiveMessage message = new SetPlayerActiveMessage()
            {
                PlayerId = new Guid(reader.ReadBytes(16)),
                Active = reader.ReadBoolean()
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
                writer.Write((ushort)Header);
                writer.Write(PayloadLength);
                writer.Write(PlayerId.ToByteArray());
                // The flag is the last payload byte.
                writer.Write(Active);
                data = stream.ToArray();
            }
            stream.Close();
            return data;
        }
    }
}
