using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    private GameObject loginMenu;

    // Function - Play the game
    public void PlayGame()
    {
        GameConfig.LoadedFromMenu = true;
        GameConfig.ConnectMultiplayer = GameConfig.IsServer = false;
        SceneManager.LoadScene("MainScene");

    }

    // Function - Quit the game
    public void QuitGame()
    {
        // Quitting goes through Game so shutdown is handled in one place.
        Game.StopUnity();
    }

    // Function - Log out of the current account
    public void Logout()
    {
        // Only clears the session; this object does not switch back to the login menu.
        Authentication.Logout();
    }
}
