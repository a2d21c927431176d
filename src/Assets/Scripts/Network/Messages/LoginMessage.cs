/*
 * Carries a 16-byte player token inside the header-and-length frame.
 */
using System;
using System.IO;

namespace Assets.Scripts.Network.Messages
{
    public class LoginMessage : BaseMessage
    {
        public override MessageHeader Header => MessageHeader.Login;


        /// <summary>
        /// Fixed at 16 because the token is the whole payload.
        /// </summary>
        public override ushort PayloadLength => 16;

        public Guid PlayerToken { get; set; }


        public static LoginMessage Deserialize(byte[] data)
        {
            var stream = new MemoryStream(data);
            var reader = new BinaryReader(stream);

            reader.ReadBytes(2);//skip header
            ushort payloadLen = reader.ReadUInt16();//read payload length
            // The token is the 16 bytes that follow the header and length.
            return new LoginMessage()
            {
                PlayerToken = new Guid(reader.ReadBytes(16))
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
                // ToByteArray pairs with the Guid(byte[]) constructor used on the reading side.
                writer.Write(PlayerToken.ToByteArray());
                data = stream.ToArray();
            }
            stream.Close();
            return data;
        }
    }
}
