/*
 * Sends a player's id together with that player's serialized NBT bytes. NBTData turns those bytes
 * back into a compound on demand.
 */
using System;
using System.IO;

namespace Assets.Scripts.Network.Messages
{
    public class InitPlayerMessage : BaseMessage
    {
        public override MessageHeader Header => MessageHeader.InitPlayer;

        /// <summary>
        /// 16 id bytes plus the raw NBT bytes; 100 NBT bytes give a payload of 116.
        /// </summary>
        public override ushort PayloadLength => (ushort)(16 + PlayerNBTBytes.Length);

        public Guid PlayerId { get; set; }

        public byte[] PlayerNBTBytes { get; set; }

        /// <summary>
        /// Calls NBTHelper.Read on every get and caches nothing, so each access parses the bytes
        /// again.
        /// </summary>
        public NBTCompound NBTData => NBTHelper.Read(PlayerNBTBytes);

        public static InitPlayerMessage Deserialize(byte[] data)
        {
            var stream = new MemoryStream(data);
            var reader = new BinaryReader(stream);

            reader.ReadBytes(2);//skip header
            ushort payloadLen = reader.ReadUInt16();//read payload length
            // NBT length is the payload length minus the 16-byte id, clamped at zero; a payload of
            // 16 leaves an empty array.
            InitPlayerMessage iMessage = new InitPlayerMessage()
            {
                PlayerId = new Guid(reader.ReadBytes(16)),
                PlayerNBTBytes = reader.ReadBytes(Math.Max(0, payloadLen - 16))
            };
            reader.Close();
            stream.Close();


            return iMessage;
            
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
                // NBT bytes come right after the id, the order Deserialize expects.
                writer.Write(PlayerNBTBytes);
                data = stream.ToArray();
            }
            stream.Close();
            return data;
        }
    }
}
