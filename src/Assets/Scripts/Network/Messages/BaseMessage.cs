using System;

namespace Assets.Scripts.Network.Messages
{
    /// <summary>
    /// Every message is a 2-byte header, a 2-byte payload length, then the payload.
    /// </summary>
    public abstract class BaseMessage
    {
        public abstract MessageHeader Header { get; } // The Type of Message

        /// <summary>
        /// Counts only the payload, not the 4 header and length bytes.
        /// </summary>
        public abstract ushort PayloadLength { get; } // The size of the rest of the file

        public Guid SendingPlayer { get; set; }

        public int RetryCount { get; set; }

        public abstract byte[] Serialize();
    }
}
