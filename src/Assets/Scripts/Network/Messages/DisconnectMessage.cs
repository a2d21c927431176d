/*
 * Carries the id of a player who left, framed as a 2-byte header, a 2-byte length of 16 and the 16
 * id bytes.
 */
using System;
using System.IO;

namespace Assets.Scripts.Network.Messages
{
    public class DisconnectMessage : BaseMessage
    {
        public override MessageHeader Header => MessageHeader.PlayerDisconnected;

        public override ushort PayloadLength => 16;

        public Guid PlayerId { get; set; }

        public static DisconnectMessage Deserialize(byte[] data)
        {
            byte[] guid = new byte[16];
            // Copies the 16 bytes that follow the 4-byte prefix; data under 20 bytes throws from
            // Array.Copy.
            Array.Copy(data, 4, guid, 0, 16);
            return new DisconnectMessage()
            {
                PlayerId = new Guid(guid)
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
                // Written with ToByteArray so Deserialize's Guid(byte[]) call rebuilds the same
                // id.
                writer.Write(PlayerId.ToByteArray());
                data = stream.ToArray();
            }
            stream.Close();
            return data;
        }
    }
}
