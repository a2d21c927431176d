/*
 * Moves a whole level file as raw bytes inside the header-and-length frame.
 */
using System.IO;

namespace Assets.Scripts.Network.Messages
{
    public class LevelMessage : BaseMessage
    {
        public override MessageHeader Header => MessageHeader.LevelData;

        /// <summary>
        /// A null File counts as length 0 here.
        /// </summary>
        public override ushort PayloadLength => (ushort)(File?.Length ?? 0);

        public byte[] File { get; set; }


        public static LevelMessage Deserialize(byte[] data)
        {
            var stream = new MemoryStream(data);
            var reader = new BinaryReader(stream);
           
            reader.ReadBytes(2);//skip header
            ushort payloadLen = reader.ReadUInt16();//read payload length
            // Reads payloadLen bytes after the 4-byte prefix, or fewer if the data ends early.
            LevelMessage levelMessage = new LevelMessage()
            {
                File = reader.ReadBytes(payloadLen)
            };
            reader.Close();
            stream.Close();

            return levelMessage;
        }

        public override byte[] Serialize()
        {
            byte[] data;
            var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write((ushort)Header);
                writer.Write(PayloadLength);
                // The file bytes are the entire payload; no extra fields follow.
                writer.Write(File);
                data = stream.ToArray();
            }
            stream.Close();
            return data;
        }
    }
}
