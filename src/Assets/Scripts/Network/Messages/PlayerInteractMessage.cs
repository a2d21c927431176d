/*
 * Sends a player's id, aim point, action mode and the held item's NBT bytes. The first 25 payload
 * bytes have a fixed layout, and the item bytes fill the rest.
 */
using System.IO;
using UnityEngine;

namespace Assets.Scripts.Network.Messages
{
    public class PlayerInteractMessage : BaseMessage
    {
        public const int GUID_SIZE = 16;

        public override MessageHeader Header => MessageHeader.PlayerInteract;

        /// <summary>
        /// 16 id + 4 X + 4 Y + 1 mode = 25; an empty item array gives 25, and 40 item bytes give
        /// 65.
        /// </summary>
        public override ushort PayloadLength => (ushort)(25 + HoldingItemNBT.Length);

        public System.Guid PlayerId { get; set; }
        public float XPos { get; set; }
        public float YPos { get; set; }

        /// <summary>
        /// Sent on the wire as a single byte.
        /// </summary>
        public ActionMode Mode { get; set; }

        public byte[] HoldingItemNBT { get; set; }

        /// <summary>
        /// Pairs XPos and YPos into a new Unity Vector2 on each read.
        /// </summary>
        public Vector2 AimPos
        {
            get
            {
                return new Vector2(XPos, YPos);
            }
        }


        public static PlayerInteractMessage Deserialize(byte[] data)
        {
            var stream = new MemoryStream(data);
            var reader = new BinaryReader(stream);

            reader.ReadBytes(2);//skip header
            ushort payloadLen = reader.ReadUInt16();//read payload length
            // Read order mirrors Serialize: id, X, Y, mode, then the item bytes, whose length is
            // the payload minus 25, clamped at zero.
            PlayerInteractMessage message = new PlayerInteractMessage()
            {
                PlayerId = new System.Guid(reader.ReadBytes(GUID_SIZE)),
                XPos = reader.ReadSingle(),
                YPos = reader.ReadSingle(),
                Mode = (ActionMode)reader.ReadByte(),
                HoldingItemNBT = reader.ReadBytes(System.Math.Max(0, payloadLen - 25))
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
                writer.Write(XPos);
                writer.Write(YPos);
                writer.Write((byte)Mode);
                writer.Write(HoldingItemNBT);
                data = stream.ToArray();
            }
            stream.Close();
            return data;
        }
    }
}
