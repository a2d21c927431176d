/*
 * Sets the block at an integer position and layer to a new 32-bit value, sent as a fixed 13-byte
 * payload.
 */
using System.IO;


namespace Assets.Scripts.Network.Messages
{
    public class UpdateBlockMessage : BaseMessage
    {
        public override MessageHeader Header => MessageHeader.UpdateBlock;

        /// <summary>
        /// 4 + 4 + 4 + 1: two coordinates, the block data and the layer byte.
        /// </summary>
        public override ushort PayloadLength => 13;

        public int BlockXPosition { get; set; }//4 bytes

        public int BlockYPosition { get; set; }//4 btyes

        /// <summary>
        /// Travels as one byte and goes last on the wire, after NewBlockData.
        /// </summary>
        public BlockLayer Layer { get; set; }//1 bytes

        public uint NewBlockData { get; set; }//4 bytes

        /// <summary>
        /// Built from the coordinates and layer on each access.
        /// </summary>
        public BlockPos BlockPos => new BlockPos(BlockXPosition, BlockYPosition, Layer);

        public static UpdateBlockMessage Deserialize(byte[] data)
        {
            var stream = new MemoryStream(data);
            var reader = new BinaryReader(stream);

            reader.ReadBytes(2);//skip header
            ushort payloadLen = reader.ReadUInt16();//read payload length
            // Wire order is X, Y, block data, layer; initializers run top to bottom, and each read
            // advances the stream, so this order must match Serialize.
            UpdateBlockMessage updateMessage = new UpdateBlockMessage()
            {
                BlockXPosition = reader.ReadInt32(),
                BlockYPosition = reader.ReadInt32(),
                NewBlockData = reader.ReadUInt32(),
                Layer = (BlockLayer)reader.ReadByte(),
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
                writer.Write(BlockXPosition);
                writer.Write(BlockYPosition);
                writer.Write(NewBlockData);
                writer.Write((byte)Layer);
                data = stream.ToArray();
            }
            stream.Close();
            return data;
        }
    }
}
