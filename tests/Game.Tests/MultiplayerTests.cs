/*
 * Runs a real server and extra clients as child processes and joins the client under test in this
 * process. The constructor picks a free loopback port, starts the server and waits for its ready
 * line. Each child gets its own data folder and a script file of timed input lines, and its
 * standard output is collected into output. Wait only polls, for progress in the children, while
 * Until also runs this process's frames. Dispose kills any children still running.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Game is one per process, so the server and the other clients run as host child processes on 127.0.0.1 and a
// free port, and the client that is looked at runs here through host's MainScene builder.
public class MultiplayerTests : HostTest
{
	readonly string dir = NewDir();
	readonly int port;
	readonly List<Process> children = new List<Process>();
	/// <summary>
	/// Filled on the output-reading thread, so every access to a list locks it.
	/// </summary>
	readonly Dictionary<Process, List<string>> output = new Dictionary<Process, List<string>>();
	readonly Process server;

	public MultiplayerTests()
	{
		// Binding to port 0 lets the system choose a free port. The listener is then stopped so
		// the server child can bind that port.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		server = Start("server", "--server --frames 100000000");
		// Every test needs the server to have printed its ready line within 60 seconds.
		Assert.True(Wait(() => Printed(server, "Waiting for a connections"), 60));
	}

	public override void Dispose()
	{
		// Runs the base cleanup first, then kills children that are still alive and releases their
		// handles.
		base.Dispose();
		foreach (Process p in children)
		{
			if (!p.HasExited) p.Kill();
			p.Dispose();
		}
	}

	Process Start(string name, string args, params string[] script)
	{
		// For example, the name "b" gives the data folder dir/b and the script dir/b.txt. The
		// script file is written even when it is empty.
		string data = Path.Combine(dir, name), input = data + ".txt";
		File.WriteAllLines(input, script);
		Process p = new Process { StartInfo = new ProcessStartInfo("dotnet",
			$"\"{typeof(Host).Assembly.Location}\" MainScene {args} --port {port} --data \"{data}\" --input \"{input}\"")
			{ WorkingDirectory = dir, RedirectStandardOutput = true } };
		output[p] = new List<string>();
		// e.Data can be null when the stream closes, which is why Printed skips null lines.
		p.OutputDataReceived += (_, e) => { lock (output[p]) output[p].Add(e.Data); };
		p.Start();
		// Asynchronous reading can only begin after the process has started.
		p.BeginOutputReadLine();
		children.Add(p);
		return p;
	}

	/// <summary>
	/// The very large default frame count keeps the client running until Dispose kills it.
	/// </summary>
	Process Client(string name, int frames = 100000000, params string[] script) =>
		Start(name, $"--client 127.0.0.1 --frames {frames}", script);

	bool Printed(Process p, string text)
	{
		lock (output[p]) return output[p].Any(l => l != null && l.Contains(text));
	}

	static bool Wait(Func<bool> done, int seconds)
	{
		Stopwatch w = Stopwatch.StartNew();
		while (!done())
		{
			if (w.Elapsed.TotalSeconds > seconds) return false;
			System.Threading.Thread.Sleep(50);
		}
		return true;
	}

	/// <summary>Runs this process's client frames until done or the time is up.</summary>
	static bool Until(Func<bool> done, int seconds = 60)
	{
		Stopwatch w = Stopwatch.StartNew();
		while (!done())
		{
			if (w.Elapsed.TotalSeconds > seconds) return false;
			PlayerLoop.Frame();
			// Leaves the child processes some of the machine.
			System.Threading.Thread.Sleep(2);
		}
		return true;
	}

	Game Join()
	{
		// Joins with its own data folder "a". Until then runs frames until timeScale reaches 1,
		// which the tests take as the sign that joining has finished.
		Start(new Host.Options { Client = true, Port = port, DataPath = Path.Combine(dir, "a"), Frames = 1 });
		Assert.Equal(Game.GameMode.Client, Game.Instance.gameMode);
		Assert.True(Until(() => Time.timeScale == 1));
		return Game.Instance;
	}

	static void Say(string text)
	{
		// Opens the chat, fills in the field and toggles it again. The tests rely on that second
		// toggle to send the text.
		ChatBox chat = Game.Instance.Chat;
		chat.ToggleActive();
		chat.InputField.text = text;
		chat.ToggleActive();
	}

	/// <summary>
	/// True when the UUID is gone or now maps to a different entity object.
	/// </summary>
	static bool Left(Game a, EntityPlayer p) => !a.OtherPlayers.TryGetValue(p.UUID, out EntityPlayer now) || now != p;

	static bool Shown(string line) => UnityEngine.Object.FindObjectsOfType<Text>().Any(t => t.text == line);

	[Fact]
	public void TwoClientsLogInAndGetChunks()
	{
		Client("b");
		Game a = Join();
		Assert.True(a.World.IsChunkGenerated(new ChunkPos(a.Player.BlockPos)));
		Assert.True(Until(() => a.OtherPlayers.Count == 1));
		Assert.NotEqual(a.Player.UUID, a.OtherPlayers.Keys.Single());
	}

	[Fact]
	public void AClientSeesTheOtherMove()
	{
		Client("b", 100000000, "1 axis Horizontal 1");
		Game a = Join();
		Assert.True(Until(() => a.OtherPlayers.Count == 1));
		EntityPlayer b = a.OtherPlayers.Values.Single();
		float x = b.Position.x;
		Assert.True(Until(() => Math.Abs(b.Position.x - x) > 2));
	}

	[Fact]
	public void AClientSeesABlockBrokenByTheOther()
	{
		Game a = Join();
		Until(() => a.Updates > 600);
		BlockPos at = a.Player.BlockPos;
		// Records a 13 by 13 box of block states around a, six blocks each way, so that any change
		// made by b can be found.
		List<BlockPos> box = Enumerable.Range(-6, 13).SelectMany(dx => Enumerable.Range(-6, 13).Select(dy => new BlockPos(at.X + dx, at.Y + dy))).ToList();
		uint[] before = box.Select(p => a.World.GetBlockState(p).ConvertToInt()).ToArray();
		// With the pickaxe, holds the primary button on the block under b's feet (the camera looks 4 blocks above b).
		Client("b", 100000000, "60 tap Alpha2", "65 mouse 640 184", "65 press primary");
		Assert.True(Until(() => a.OtherPlayers.Count == 1));
		Assert.True(Until(() => box.Where((p, i) => a.World.GetBlockState(p).ConvertToInt() != before[i]).Any()));
	}

	[Fact]
	public void ChatAndChatCommandsAct()
	{
		Game a = Join();
		a.MultiplayerClient.SetUsername("a");
		Client("b1", 100000000, "100 tap chat", "101 type ChatInput hello from b1", "102 tap chat");
		Client("b2");
		Assert.True(Until(() => a.OtherPlayers.Count == 2 && a.OtherPlayers.Values.All(p => !string.IsNullOrEmpty(p.UserName))));
		EntityPlayer b1 = a.OtherPlayers.Values.First(), b2 = a.OtherPlayers.Values.Last();
		string name1 = b1.UserName, name2 = b2.UserName;
		Assert.True(Until(() => UnityEngine.Object.FindObjectsOfType<Text>().Any(t => t.text.EndsWith(": hello from b1"))));

		Say("/kick " + name1);
		// The first kick is refused. After /login the same kick succeeds.
		Assert.True(Until(() => Shown("Server: Unauthoriezd Access Denied")));
		Say("/login CHANGE_ME");
		Assert.True(Until(() => Shown("Server: Login Success")));
		Say("/reset");
		Assert.True(Until(() => Shown("Server: Player Reset")));
		Say("/kick " + name1);
		// After the kick, exactly one of the two clients must have left; after the ban, both must
		// be gone.
		Assert.True(Until(() => Shown("Server: Player Kicked: " + name1) && new[] { b1, b2 }.Count(p => Left(a, p)) == 1));
		Say("/ban " + name2);
		Assert.True(Until(() => Shown("Server: Player Banned: " + name2) && Left(a, b1) && Left(a, b2)));
		Assert.False(server.HasExited);
	}

	[Fact]
	public void AQuietClientIsDroppedAfterTheTimeoutAndSaved()
	{
		Game a = Join();
		// b gets only 300 frames, so the server must drop it within 90 seconds and write its
		// player file.
		Client("b", 300);
		Assert.True(Until(() => a.OtherPlayers.Count == 1));
		Assert.True(Until(() => a.OtherPlayers.Count == 0, 90));
		Assert.True(File.Exists(Path.Combine(dir, "server", "Saves", "World", "server", "server", "players.dat")));
		Assert.False(server.HasExited);
	}
}
