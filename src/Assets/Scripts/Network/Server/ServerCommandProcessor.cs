/*
 * Turns a chat command string into a reply string, plus side effects on the server, the game state
 * and the shared config. The command is split on single spaces and matched by its first word.
 * /login with the configured password adds the sender to an in-memory admin list, and /reset works
 * for anyone. The commands after that need the admin entry: /kick removes a player by name through
 * the server, and /ban also records a never-ending timeout in the config that IsBanned reads.
 */
using Assets.Scripts.Network.Messages;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Network.Server
{
    public class ServerCommandProcessor
    {
        private ServerConfig _config;
        private Server _server;
        /// <summary>
        /// Admin ids last as long as this processor; they are not stored in the config.
        /// </summary>
        public List<Guid> VerrifiedAdmins { get; set; } = new List<Guid>();

        public ServerCommandProcessor(ServerConfig cfg, Server server)
        {
            _config = cfg;
            _server = server;
        }

        public bool IsBanned(Guid id)
        {
            // A user is barred while their stored end time is later than local now; bans store
            // DateTime.MaxValue, so they never run out.
            return _config.TimedOutUsers.ContainsKey(id) && _config.TimedOutUsers[id] > DateTime.Now;
        }

        public string ProcessCommand(string cmd,Guid SendingPlayer)
        {
            var args = cmd.Split(' ');
           
            if(args.Length == 0)
            {
                return "Invalid Command";
            }

            // Only the second word is compared to the configured password; any later words are
            // ignored.
            if(args[0].StartsWith("/login") && args.Length > 1)
            {
                if (args[1] == _config.Password)
                {
                    VerrifiedAdmins.Add(SendingPlayer);
                    return "Login Success";
                }
                else
                {
                    return "Bad Password";
                }
            }

            // Handled before the admin check, so any player can move themselves back to the
            // origin.
            if(args[0] == "/reset")
            {
                _server.Players[SendingPlayer].LastKnownState.XPosition = 0;
                _server.Players[SendingPlayer].LastKnownState.YPosition = 0;
                Game.Instance.OtherPlayers[SendingPlayer].Position = new UnityEngine.Vector2(0, 0);
                // Position is set first so the player object is at the origin when it is written
                // into the InitPlayerMessage sent back to that player.
                _server.SendToPlayer(new InitPlayerMessage() { PlayerId = SendingPlayer, PlayerNBTBytes = NBTHelper.Serialize(Game.Instance.OtherPlayers[SendingPlayer].Write(new NBTCompound()), NBTCompressionType.none, "") }, SendingPlayer);
                return "Player Reset";
            }

            // Every branch below needs the sender to have passed /login.
            if (!VerrifiedAdmins.Contains(SendingPlayer))
            {
                return "Unauthoriezd Access Denied";
            }

            if(args[0] == "/kick")
            {
                // Everything after the first space is the name, so names can contain spaces:
                // "/kick Big Bob" targets "Big Bob".
                var name = cmd.Substring(cmd.IndexOf(' ') + 1);

                if(_server.KickPlayer(name) != null)
                {
                    return "Player Kicked: " + name;
                }
                else
                {
                    return "Could not find player " + name;
                }
            }

            if (args[0] == "/ban" && args.Length > 1)
            {
                var name = cmd.Substring(cmd.IndexOf(' ') + 1);

                // A non-null result is the kicked player's id, which keys the ban entry.
                var key = _server.KickPlayer(name);
                if (key != null)
                {
                    _config.TimedOutUsers[key.Value] = DateTime.MaxValue;
                    return "Player Banned: " + name;
                }
                else
                {
                    return "Could not find player " + name;
                }
            }
            // Admin commands that match no branch above end here.
            return "Invalid Command";
        }
    }
}
