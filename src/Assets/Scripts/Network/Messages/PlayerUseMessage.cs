/*
 * Sends a float world position that the player used, as a fixed payload of two 4-byte floats.
 */
using System.IO;


namespace Assets.Scripts.Network.Messages
{
    public class PlayerUseMessage : BaseMessage
    {
        public override MessageHeader Header => MessageHeader.PlayerUse;

        /// <summary>
        /// Two floats of 4 bytes each.
        /// </summary>
        public override ushort PayloadLength => 8;

        public float XPosition { get; set; }

        public float YPosition { get; set; }

        
        /// <summary>
        /// The message has no layer field, so each access builds the position with the default
        /// BlockLayer.
        /// </summary>
        public BlockPos BlockPos => new BlockPos(XPosition, YPosition, default(BlockLayer));

        public static PlayerUseMessage Deserialize(byte[] data)
        {
            var stream = new MemoryStream(data);
            var reader = new BinaryReader(stream);

            reader.ReadBytes(2);//skip header
            ushort payloadLen = reader.ReadUInt16();//read payload length
            // The two floats start right after the 4-byte prefix, X first.
            PlayerUseMessage message = new PlayerUseMessage()
            {
                XPosition = reader.ReadSingle(),
                YPosition = reader.ReadSingle(),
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
                // X before Y, matching the read order.
                writer.Write(XPosition);
                writer.Write(YPosition);
                data = stream.ToArray();
            }
            stream.Close();
            return data;
        }
    }
}
