/*
 * Drives the UI through the host: the inventory screen, the title-screen menus run by a timed
 * input script, and a login stored on disk.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class ScreensTests : HostTest
{
	[Fact]
	public void InventoryOpensUnderPanelMainSwitchesTabsMovesAStackAndTheHotbarFollows()
	{
		Start("MainScene", 300);
		// This is the same container that the inventory slots show.
		SlotContainer inventory = Game.Instance.Player.ProvideContainer("");
		Tap("inventory");
		Assert.NotNull(GameObject.Find("PanelMain").transform.Find("VPanel"));
		Assert.Null(GameObject.Find("HotbarInv"));
		Assert.NotNull(GameObject.Find("PanelEquipment"));
		// The tab's onClick is invoked directly, without a pointer event.
		GameObject.Find("Tab1").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		Assert.Null(GameObject.Find("PanelEquipment"));
		Assert.NotNull(GameObject.Find("CreativeGrid"));

		// Drag the starter item in hotbar slot 0 to general slot 12.
		ITram item = inventory[0].Tram;
		ModelTram from = GameObject.Find("HotbarInventoryPanel").transform.Find("Slot0").GetComponent<ModelTram>();
		from.OnBeginDrag(new PointerEventData(null));
		// A begin-drag followed by an end-drag whose pointerEnter is the target slot acts as a
		// drop there.
		from.OnEndDrag(new PointerEventData(null) { pointerEnter = GameObject.Find("GeneralInventoryPanel").transform.Find("Slot12").gameObject });
		Assert.True(inventory[0].Empty);
		// The same stack object must move, not a copy of it.
		Assert.Same(item, inventory[12].Tram);

		Tap("inventory");
		Assert.Null(GameObject.Find("GeneralInventoryPanel"));
		// Alpha3 selects index 2, so the selector must be parented under Slot2.
		Tap("Alpha3");
		Assert.Equal("Slot2", GameObject.Find("Selector").transform.parent.name);
	}

	[Fact]
	public void TitleMenusLogInSetOptionsLogOutAndStartSinglePlayer()
	{
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		bool fullScreen = Screen.fullScreen;
		// Over 14 frames the script logs in, moves the music slider, toggles fullscreen, sets the
		// port, toggles server mode, logs out and starts single player.
		Start("TitleScreen", 14, "2 type NameField tester", "3 click LoginButton", "6 slide MusicSlider -30",
			"6 toggle FullscreenToggle", "7 type PortField " + port, "7 toggle ServerToggle", "8 click LogoutButton",
			"9 click SinglePlayerButton");
		Assert.Contains("Success", UnityEngine.Debug.Lines);
		// Logging out removes the stored login file.
		Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "auth", "info.dat")));
		Assert.True(Resources.Load<AudioMixer>("Sounds/00_Master").GetFloat("VolMusic", out float music) && music == -30);
		Assert.NotEqual(fullScreen, Screen.fullScreen);
		Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
		Assert.True(Running.IsStandalone, Running.gameMode.ToString());
		Assert.Equal(port, GameConfig.Port);
	}

	[Fact]
	public void AStoredLoginGoesStraightToTheMainMenu()
	{
		string dir = NewDir();
		Start(new Host.Options { Scene = "TitleScreen", Frames = 1, DataPath = dir });
		Authentication.Login("tester", "");
		string login = Path.Combine(dir, "auth", "info.dat");
		// Logout deletes the file, so its contents are kept and written back after Dispose to act
		// as a stored login.
		string stored = File.ReadAllText(login);
		Authentication.Logout();
		Dispose();
		File.WriteAllText(login, stored);
		Start(new Host.Options { Scene = "TitleScreen", Frames = 3, DataPath = dir });
		bool skipped = GameObject.Find("LoginMenu") == null && GameObject.Find("MainMenu") != null;
		// Logs out before the assert so the stored login is removed even if the check fails.
		Authentication.Logout();
		Assert.True(skipped);
	}
}
