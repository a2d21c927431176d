/*
 * Inspector component whose SetGameConfig copies its disk, multiplayer, address, port and server
 * fields into GameConfig; Game calls it when not started from the menu.
 */
using UnityEngine;

public class DebugConfig : MonoBehaviour
{
    public bool _dontLoadFromDisk;
    public bool _ConnectMultiplayer;
    public string _IPAddress = "127.0.0.1";
    public int _Port = 9999;
    public bool _isServer;

    public void SetGameConfig()
    {
        GameConfig.dontLoadFromDisk = _dontLoadFromDisk;
        GameConfig.ConnectMultiplayer = _ConnectMultiplayer;
        GameConfig.IPAddress = _IPAddress;
        GameConfig.Port = _Port;
        GameConfig.IsServer = _isServer;
    }
}
