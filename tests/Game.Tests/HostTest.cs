using System;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Starts a scene through the host, as the program does, and quits the game after each test.
/// </summary>
public abstract class HostTest : IDisposable
{
	/// <summary>The running game, without creating one as Game.Instance would.</summary>
	protected static Game Running => (Game)typeof(Game).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

	public static string NewDir()
	{
		string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(dir);
		return dir;
	}

	protected static void Start(string scene, int frames, params string[] script) => Start(new Host.Options { Scene = scene, Frames = frames, DataPath = NewDir() }, script);

	protected static void Start(Host.Options options, params string[] script) => Host.Run(options, Host.ReadScript(script));

	protected static void Frames(int n) => PlayerLoop.Run(n);

	protected static void Tap(string button)
	{
		Input.Set(button, true);
		Frames(1);
		Input.Set(button, false);
		Frames(3);
	}

	protected static void Hold(string button, int frames)
	{
		Input.Set(button, true);
		Frames(frames);
		Input.Set(button, false);
		Frames(3);
	}

	protected static void Aim(Vector2 world)
	{
		Vector2 screen = Camera.main.WorldToScreenPoint(world);
		Input.mousePosition = new Vector2(screen.x / GameScreen.Scale.x, screen.y / GameScreen.Scale.y);
	}

	public virtual void Dispose()
	{
		if (Running != null)
		{
			Running.Quit();
			PlayerLoop.Frame();
		}
		PlayerLoop.Reset();
		// The next test starts like a new process, not from a menu.
		GameConfig.LoadedFromMenu = GameConfig.IsServer = GameConfig.ConnectMultiplayer = false;
	}
}
