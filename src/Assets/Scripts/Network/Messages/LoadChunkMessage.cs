/*
 * Carries one chunk's file bytes with its integer chunk coordinates. Deserialize also parses
 * non-empty chunk bytes into ChunkNBT, while Serialize sends only ChunkFile and never reads
 * ChunkNBT.
 */
using System.IO;

namespace Assets.Scripts.Network.Messages
{
    public class LoadChunkMessage : BaseMessage
    {
        public override MessageHeader Header => MessageHeader.ChunkFile;

        public override ushort PayloadLength => (ushort)(ChunkFile.Length + 8);//(XPosition + YPosition + ChunkFile) Total = 8 + ChunkFile.Length

        public int XPosition { get; set; }  //4 bytes

        public int YPosition { get; set; } //4 bytes

        public byte[] ChunkFile { get; set; }//Unknown Size

        /// <summary>
        /// A new ChunkPos is built from the two coordinates on each get.
        /// </summary>
        public ChunkPos ChunkPos => new ChunkPos(XPosition, YPosition);

        /// <summary>
        /// Filled by Deserialize only when chunk bytes are present; a received message with no
        /// chunk bytes leaves it null.
        /// </summary>
        public NBTCompound ChunkNBT
        {
            get;
            set;
        }

        public LoadChunkMessage()
        {

        }

        public LoadChunkMessage(int xpos, int ypos, byte[] chunkfile)
        {
            XPosition = xpos;
            YPosition = ypos;
            ChunkFile = chunkfile;
        }

        public static LoadChunkMessage Deserialize(byte[] data)
        {
            var stream = new MemoryStream(data);
            var reader = new BinaryReader(stream);
        
            reader.ReadBytes(2);//skip header
            ushort payloadLen = reader.ReadUInt16();//read payload length
            // Coordinates are read before the chunk bytes, whose length is the payload minus 8,
            // clamped at zero.
            LoadChunkMessage message = new LoadChunkMessage()
            {
                XPosition = reader.ReadInt32(),
                YPosition = reader.ReadInt32(),
                ChunkFile = reader.ReadBytes(System.Math.Max(0, payloadLen - 8)),
            };
            reader.Close();
            stream.Close();
           
            // A payload of 8 gives zero chunk bytes and skips parsing; a payload of 12 gives 4
            // bytes, which are handed to NBTHelper.Read.
            if(message.ChunkFile.Length > 0)
            {
                message.ChunkNBT = NBTHelper.Read(message.ChunkFile);
            }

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
                writer.Write(XPosition);
                writer.Write(YPosition);
                // Chunk bytes go last, after X and Y, matching the read order.
                writer.Write(ChunkFile);
                data = stream.ToArray();
            }
            stream.Close();
            return data;
        }
    }
}
