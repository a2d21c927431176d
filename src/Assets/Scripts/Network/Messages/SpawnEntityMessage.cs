/*
 * Carries an entity's NBT compound. Serialize encodes it uncompressed with an empty name and
 * writes its byte count as the length, and Deserialize reads that many bytes and parses them back.
 */
using System.IO;

namespace Assets.Scripts.Network.Messages
{
    public class SpawnEntityMessage : BaseMessage
    {
        ushort _payloadLen;

        public override MessageHeader Header => MessageHeader.SpawnEntity;

        public override ushort PayloadLength => _payloadLen;

        public NBTCompound EntityData { get; set; }

        public static SpawnEntityMessage Deserialize(byte[] data)
        {
            var stream = new MemoryStream(data);
            var reader = new BinaryReader(stream);

            reader.ReadBytes(2);//skip header
            ushort payloadLen = reader.ReadUInt16();//read payload length
            // The payload is entirely NBT, so all payloadLen bytes go straight to NBTHelper.Read.
            SpawnEntityMessage message = new SpawnEntityMessage()
            {
                EntityData = NBTHelper.Read(reader.ReadBytes(payloadLen))
            };
            reader.Close();
            stream.Close();
            return message;
        }

        public override byte[] Serialize()
        {
            byte[] data;
            var stream = new MemoryStream();
            // The NBT is encoded before writing starts because the length field that follows is
            // its byte count.
            byte[] nbt = NBTHelper.Serialize(EntityData, NBTCompressionType.none, "");
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write((ushort)Header);
                writer.Write((ushort)nbt.Length);
                writer.Write(nbt);
                data = stream.ToArray();
            }
            stream.Close();
            return data;
        }
    }
}
