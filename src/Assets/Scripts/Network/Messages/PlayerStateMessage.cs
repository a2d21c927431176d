/*
 * Encodes one player's position, velocity, input bytes, selected slot, aim point and state type as
 * a fixed 45-byte payload after the 4-byte prefix. Serialize writes it from a MultiplayerState and
 * Deserialize rebuilds one, field by field.
 */
using Assets.Scripts.Network.Client;
using System;
using System.IO;

namespace Assets.Scripts.Network.Messages
{
    public class PlayerStateMessage : BaseMessage
    {
        public override MessageHeader Header => MessageHeader.UpdateState;

        /// <summary>
        /// 16 id + four floats (16) + four one-byte inputs (4) + two aim floats (8) + 1 state byte
        /// = 45.
        /// </summary>
        public override ushort PayloadLength => 45;

        public System.Guid PlayerId { get; set; }

        public MultiplayerState PlayerState { get; set; }

        public PlayerStateMessage() { }

        public PlayerStateMessage(Guid playerId, MultiplayerState status)
        {
            PlayerId = playerId;
            PlayerState = status;
        }

        public static PlayerStateMessage Deserialize(byte[] data)
        {
            var stream = new MemoryStream(data);
            var reader = new BinaryReader(stream);

            // The fixed layout gives every offset: the id fills bytes 4 to 19, and X position is
            // bytes 20 to 23.
            reader.ReadBytes(4);//skip header

            PlayerStateMessage message = new PlayerStateMessage()
            {
                PlayerId = new Guid(reader.ReadBytes(16))
            };

            // Fields are read in exactly the order Serialize writes them; changing one side alone
            // shifts every later field.
            message.PlayerState = new MultiplayerState()
            {
                XPosition = reader.ReadSingle(),
                YPosition = reader.ReadSingle(),
                XVelocity = reader.ReadSingle(),
                YVelocity = reader.ReadSingle(),
                AxesInput = reader.ReadByte(),
                PersistentActionInputs = reader.ReadByte(),
                MomentaryActionInputs = reader.ReadByte(),
                InventorySlotSelected = reader.ReadByte(),
                XAimPos = reader.ReadSingle(),
                YAimPos = reader.ReadSingle(),
                PlayerState = (PlayerStateType)reader.ReadByte()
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
                writer.Write(PlayerState.XPosition);
                writer.Write(PlayerState.YPosition);
                writer.Write(PlayerState.XVelocity);
                writer.Write(PlayerState.YVelocity);
                // Deserialize reads each of these four inputs back with ReadByte, so each must
                // take one byte for the 45-byte layout to hold.
                writer.Write(PlayerState.AxesInput);
                writer.Write(PlayerState.PersistentActionInputs);
                writer.Write(PlayerState.MomentaryActionInputs);
                writer.Write(PlayerState.InventorySlotSelected);
                writer.Write(PlayerState.XAimPos);
                writer.Write(PlayerState.YAimPos);
                // State type is the final byte of the payload.
                writer.Write((byte)PlayerState.PlayerState);
                data = stream.ToArray();
            }
            stream.Close();
            return data;
        }
    }
}
