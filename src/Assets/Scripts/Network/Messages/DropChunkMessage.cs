/*
 * Tells the receiver to drop the chunk at an integer chunk position, sent as a header, a length
 * fixed at 8 and two 4-byte ints.
 */
using System.IO;

namespace Assets.Scripts.Network.Messages
{
    public class DropChunkMessage : BaseMessage
    {
        public override MessageHeader Header => MessageHeader.DropChunkFile;

        /// <summary>
        /// Two Int32 coordinates, 4 bytes each.
        /// </summary>
        public override ushort PayloadLength => 8;

        public int XPosition { get; set; }

        public int YPosition { get; set; }

        /// <summary>
        /// Deserialize builds through this constructor and an object initializer.
        /// </summary>
        public DropChunkMessage()
        {

        }

        public DropChunkMessage(int xpos, int ypos)
        {
            XPosition = xpos;
            YPosition = ypos;
        }

        public static DropChunkMessage Deserialize(byte[] data)
        {
            var stream = new MemoryStream(data);
            var reader = new BinaryReader(stream);

            // Header and length are skipped together, since the payload size never varies.
            reader.ReadBytes(4);//skip header
            var message = new DropChunkMessage()
            {
                XPosition = reader.ReadInt32(),
                YPosition = reader.ReadInt32(),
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
                // X goes before Y, matching the read order in Deserialize.
                writer.Write(XPosition);
                writer.Write(YPosition);
                data = stream.ToArray();
            }
            stream.Close();
            return data;
        }
    }
}
