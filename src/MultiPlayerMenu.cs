using UnityEngine.SceneManagement;
using UnityEngine;
using System.Net;

public class MultiPlayerMenu : MonoBehaviour
{
    /// <summary>
    /// Runs when Unity creates the component, so the port defaults to 9999 before any input.
    /// </summary>
    public MultiPlayerMenu()
    {
        ChangePort("9999");
    }

    // Function - Play the game
    public void PlayGame()
    {
        // if ip is invalid, dont allow them to play yet.
        if (!IPAddress.TryParse(GameConfig.IPAddress, out IPAddress ipAddress))
            return;
        GameConfig.ConnectMultiplayer = true;
        GameConfig.LoadedFromMenu = true;
        SceneManager.LoadScene("MainScene");
    }

    public void MakeServer(bool beServer)
    {
        GameConfig.IsServer = beServer;
    }

    public void ChangeIP(string enteredIP)
    {
        // Spaces are removed so pasted addresses still parse.
        GameConfig.IPAddress = enteredIP.Replace(" ", "");
    }

    public void ChangePort(string enteredPort)
    {
        // A port that does not parse as 0-65535 keeps the previous port.
        if (enteredPort != "" && ushort.TryParse(enteredPort, out ushort port))
            GameConfig.Port = port;
    }
}
