/*
 * Flags a menu launch with multiplayer and server off, then loads MainScene for single-player
 * play.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class SinglePlayerMenu : MonoBehaviour
{
    public void PlayGame()
    {
        GameConfig.LoadedFromMenu = true;
        GameConfig.ConnectMultiplayer = GameConfig.IsServer = false;
        SceneManager.LoadScene("MainScene");
    }
}
