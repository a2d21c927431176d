/*
 * Holds the admin password and, per player id, when their timeout or ban ends.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Network.Server
{
    [Serializable]
    public class ServerConfig
    {
        public string Password;
        public Dictionary<Guid, DateTime> TimedOutUsers { get; set; } = new Dictionary<Guid, DateTime>();
    }
}
