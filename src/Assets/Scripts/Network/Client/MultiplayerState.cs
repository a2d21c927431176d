/*
 * Plain holder for one player's synced snapshot: position, velocity, input bytes, selected slot,
 * aim point and player state.
 */
using UnityEngine;

namespace Assets.Scripts.Network.Client
{
    public class MultiplayerState
    {
        public float XPosition { get; set; }

        public float YPosition { get; set; }

        public float XVelocity { get; set; }

        public float YVelocity { get; set; }

        public byte AxesInput { get; set; }

        public byte PersistentActionInputs { get; set; }

        public byte MomentaryActionInputs { get; set; }

        public byte InventorySlotSelected { get; set; }

        public float XAimPos { get; set; }

        public float YAimPos { get; set; }

        public PlayerStateType PlayerState { get; set; }

        /// <summary>
        /// Builds a new Vector2 from the two stored floats on every read. To move the player, set
        /// XPosition and YPosition.
        /// </summary>
        public Vector2 Position
        {
            get
            {
                return new Vector2(XPosition, YPosition);
            }
        }
    }
}
