/*
 * Treats a chat line as a command: if the first space-separated word is "/reset", the local player
 * moves back to the origin, and anything else yields "Invalid Command".
 */
using UnityEngine;

namespace Assets.Scripts.UI {
    public static class ClientChatProcessor {

        public static string ProcessCommand(string cmd) {

            var tokens = cmd.Split(' ');
            if (tokens.Length == 0) return "Invalid Command";

            // The match is exact and case-sensitive, and any words after /reset are ignored.
            if (tokens[0] == "/reset") {
                Game.Instance.Player.Position = new Vector2(0, 0);
                return "Player Reset";
            }

            return "Invalid Command";
        }
    }
}
