/*
 * Starts standalone and menu-launched games through the host and checks what they leave behind:
 * level and player saves, region files, the log, the active scene and the chat panel. A save is
 * checked by quitting with escape and starting again from the same data folder, so the second
 * start must load what the first wrote.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Starting, saving, quitting and chatting in a standalone world started by the host (MainScene).
/// </summary>
public class GameTests : HostTest
{
	/// <summary>
	/// The save folder of the world, under the data path that each Start chooses.
	/// </summary>
	static string SaveDir => Path.Combine(Application.persistentDataPath, "Saves", "World");

	[Fact]
	public void StartWritesLevelDataAndRunsOnceTheChunksExist()
	{
		Start("MainScene", 300);
		Assert.True(File.Exists(Path.Combine(SaveDir, "level.dat")));
		Assert.Contains(UnityEngine.Debug.Lines, l => l.StartsWith("Game Init Complete\nGame Mode: StandAlone"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void EscapeSavesTheWorldAndThePlayerAndTheNextStartLoadsThem()
	{
		string dir = NewDir();
		Start(new Host.Options { Frames = 200, DataPath = dir });
		EntityPlayer p = Game.Instance.Player;
		Input.SetAxis("Horizontal", 1);
		Frames(60);
		Input.SetAxis("Horizontal", 0);
		Frames(30);
		Vector2 at = p.Position;
		BlockPos ground = p.BlockPos.Down(2);
		p.World.SetBlockState(ground, Blocks.AIR);
		Tap("escape");
		Assert.True(PlayerLoop.QuitRequested);
		Assert.True(File.Exists(Path.Combine(SaveDir, "playersave.dat")));
		Assert.NotEmpty(Directory.GetFiles(Path.Combine(SaveDir, "region"), "r.*.rgn"));

		// Same data folder, a single frame: the player and the removed block must come from the
		// saves, not from generation.
		Start(new Host.Options { Frames = 1, DataPath = dir });
		Assert.True(Vector2.Distance(at, Game.Instance.Player.Position) < 0.01f);
		Assert.Equal(Blocks.AIR, Game.Instance.World.GetBlockState(ground));
	}

	[Fact]
	public void EscapeFromAGameStartedInTheMenuReturnsToTheTitleScreen()
	{
		Start("TitleScreen", 300, "2 type NameField tester", "3 click LoginButton", "9 click SinglePlayerButton");
		Tap("escape");
		Assert.Contains("Returning to TitleScreen", UnityEngine.Debug.Lines);
		Assert.Equal("TitleScreen", SceneManager.GetActiveScene().name);
		Assert.False(PlayerLoop.QuitRequested);
	}

	[Fact]
	public void ChatShowsTheLineAndResetMovesThePlayerToTheOrigin()
	{
		Start("MainScene", 200, "100 axis Horizontal 1", "150 axis Horizontal 0");
		Say("hello");
		Assert.NotEqual(Vector2.zero, Game.Instance.Player.Position);
		Say("/reset");
		Assert.Equal(Vector2.zero, Game.Instance.Player.Position);
		Assert.Equal(new[] { "Player: hello", "Player: /reset" }, GameObject.Find("ChatContent").GetComponentsInChildren<Text>().Select(t => t.text));
	}

	/// <summary>
	/// Opens the chat with one tap, writes the line into the input field, then presses chat for one
	/// frame again to send it.
	/// </summary>
	static void Say(string line)
	{
		Tap("chat");
		GameObject.Find("ChatInput").GetComponent<InputField>().text = line;
		Input.Set("chat", true);
		Frames(1);
		Input.Set("chat", false);
	}
}
