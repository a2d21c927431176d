// The start: does what the Unity player does with this project's scenes. It registers a builder for each scene,
// creating the objects and components the scripts find by name, by type or through inspector fields, sets the
// options, reads an optional input script and runs frames until Application.Quit or the frame count.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AccidentalNoise;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the project's scenes from the command line: Main parses options, Run registers one builder
/// per scene, sets the layer collision rules, builds the first scene and steps frames while
/// replaying the input script, and Report prints what the active scene shows.
/// </summary>
public static class Host
{
	/// <summary>
	/// Parse overwrites these defaults field by field, so a repeated flag keeps its last value,
	/// while --set entries accumulate in order.
	/// </summary>
	public class Options
	{
		public string Scene = "MainScene";
		public bool Server, Client, DontLoad;
		public string Address = "127.0.0.1";
		public int Port = 9999;
		public int Frames = 600;
		/// <summary>
		/// Evaluated when Options is constructed, so the default follows the working directory at
		/// parse time; --data replaces it with a full path.
		/// </summary>
		public string DataPath = Path.Combine(Directory.GetCurrentDirectory(), "data");
		public string InputScript;
		/// <summary>
		/// An empty chain makes BuildNoiseVisualizer use NoiseDemoFractalFBM alone.
		/// </summary>
		public List<string> Chain = new List<string>();
		public uint Seed;
		/// <summary>
		/// Each entry is "field=value" or "DemoType.field=value"; BuildNoiseVisualizer applies them
		/// after an implicit "frequency=1", so a later frequency entry overrides it.
		/// </summary>
		public List<string> Set = new List<string>();
	}

	public const string Usage = "usage: host [MainScene|TitleScreen|NoiseVisualizer|NoiseTest] [--server] [--client ADDRESS] " +
		"[--port N] [--data DIR] [--frames N] [--input FILE] [--dont-load] [--chain NoiseDemoA,NoiseDemoB] [--seed N] [--set [NoiseDemoA.]field=value]";

	/// <summary>
	/// Returns 2 after printing the message and usage when parsing fails, otherwise 0; the final
	/// report is printed only when the run ended without a quit request.
	/// </summary>
	public static int Main(string[] args)
	{
		Options o;
		try { o = Parse(args); }
		catch (Exception e) { Console.Error.WriteLine(e.Message); Console.Error.WriteLine(Usage); return 2; }
		// Without --input the script is empty and Run only steps frames.
		List<(int frame, string[] words)> script = o.InputScript == null ? new List<(int, string[])>() : ReadScript(File.ReadAllLines(o.InputScript));
		Run(o, script);
		if (!PlayerLoop.QuitRequested) Report();
		return 0;
	}

	/// <summary>
	/// Any argument not starting with "--" is taken as the scene name, so the last bare word wins;
	/// int.Parse and uint.Parse throw on bad numbers, which Main reports like an unknown option.
	/// </summary>
	public static Options Parse(string[] args)
	{
		Options o = new Options();
		for (int i = 0; i < args.Length; i++)
		{
			// Advances i past the consumed value so the loop does not read it again as an option;
			// with nothing left it throws, naming the flag.
			string Next() => i + 1 < args.Length ? args[++i] : throw new ArgumentException("missing value after " + args[i]);
			switch (args[i])
			{
				case "--server": o.Server = true; break;
				// --client always consumes the next word as the address, so it cannot be given
				// without one.
				case "--client": o.Client = true; o.Address = Next(); break;
				case "--port": o.Port = int.Parse(Next()); break;
				case "--data": o.DataPath = Path.GetFullPath(Next()); break;
				case "--frames": o.Frames = int.Parse(Next()); break;
				case "--input": o.InputScript = Next(); break;
				case "--dont-load": o.DontLoad = true; break;
				// Split on commas only; each name must match a NoiseDemo class name exactly.
				case "--chain": o.Chain = Next().Split(',').ToList(); break;
				case "--seed": o.Seed = uint.Parse(Next()); break;
				case "--set": o.Set.Add(Next()); break;
				default:
					if (args[i].StartsWith("--")) throw new ArgumentException("unknown option " + args[i]);
					o.Scene = args[i];
					break;
			}
		}
		return o;
	}

	/// <summary>Lines of "frame command args…"; '#' starts a comment.</summary>
	public static List<(int, string[])> ReadScript(IEnumerable<string> lines)
	{
		List<(int, string[])> script = new List<(int, string[])>();
		foreach (string raw in lines)
		{
			// Everything after the first '#' is dropped, then blank or comment-only lines are
			// skipped.
			string line = raw.Split('#')[0].Trim();
			if (line.Length == 0) continue;
			// At most four parts, so the last keeps its spaces: "30 type NameField hello world"
			// gives frame 30 and words {"type", "NameField", "hello world"}.
			string[] words = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
			// The first word must be an integer frame or int.Parse throws; entries stay in file
			// order and are not sorted by frame.
			script.Add((int.Parse(words[0]), words.Skip(1).ToArray()));
		}
		return script;
	}

	/// <summary>Registers the scenes, loads the first one and runs the frames; returns the frames run.</summary>
	public static int Run(Options o, List<(int frame, string[] words)> script)
	{
		PlayerLoop.Reset();
		Application.persistentDataPath = o.DataPath;
		// Does nothing when the directory exists; it is created before any scene is built so code
		// writing under persistentDataPath finds it.
		Directory.CreateDirectory(o.DataPath);
		RegisterScenes(o);
		// The project's physics settings: players pass through lying items, and the item detector (on the item
		// layer) meets an item only once it has left the waiting layer.
		Physics2D.IgnoreLayerCollision(LayerHelper.Player, LayerHelper.Item);
		Physics2D.IgnoreLayerCollision(LayerHelper.Player, LayerHelper.ItemWaiting);
		Physics2D.IgnoreLayerCollision(LayerHelper.Item, LayerHelper.ItemWaiting);
		// The builders must be registered before this call, which builds the scene named on the
		// command line.
		SceneManager.Build(o.Scene);
		// Names pressed by "tap" on one frame; the next frame's callback releases them before
		// applying its own commands, so a tap at frame 10 holds the button during frame 10 only.
		List<string> release = new List<string>();
		int run = PlayerLoop.Run(o.Frames, frame =>
		{
			foreach (string name in release) Input.Set(name, false);
			release.Clear();
			// Every script line for the current frame is applied in file order; lines for frames
			// never reached are ignored.
			foreach ((int f, string[] words) in script.Where(s => s.frame == frame)) Apply(words, release);
		});
		Console.WriteLine($"host: {run} frames run, quit {(PlayerLoop.QuitRequested ? "requested" : "not requested")}");
		return run;
	}

	/// <summary>
	/// w[0] is the command, w[1] its argument and w[2] the rest of the line; absent parts become
	/// empty strings.
	/// </summary>
	static void Apply(string[] w, List<string> release)
	{
		string arg = w.Length > 1 ? w[1] : "";
		string rest = w.Length > 2 ? w[2] : "";
		switch (w[0])
		{
			case "press": Input.Set(arg, true); break;
			case "release": Input.Set(arg, false); break;
			case "tap": Input.Set(arg, true); release.Add(arg); break;
			case "axis": Input.SetAxis(arg, float.Parse(rest)); break;
			// "mouse 100 50" sets the position to (100, 50, 0).
			case "mouse": Input.mousePosition = new Vector3(float.Parse(arg), float.Parse(rest)); break;
			// Only the vertical scroll component is set.
			case "scroll": Input.mouseScrollDelta = new Vector2(0, float.Parse(arg)); break;
			// Find logs and returns null when no active button has that name, and the ?. then
			// skips the invoke.
			case "click": Find<Button>(arg)?.onClick.Invoke(); break;
			case "type":
				InputField field = Find<InputField>(arg);
				// The text is set and then onEndEdit fires with the same text, as when the user
				// commits an edit.
				if (field != null) { field.text = rest; field.onEndEdit.Invoke(rest); }
				break;
			case "slide": Find<Slider>(arg).value = float.Parse(rest); break;
			// Flipping isOn raises the toggle's onValueChanged, so listeners such as the server
			// toggle's handler run.
			case "toggle": Toggle t = Find<Toggle>(arg); t.isOn = !t.isOn; break;
			case "report": Report(); break;
			// arg is a slot index into the player's container and rest an Item.Registry key; the
			// slot gets a stack of one.
			case "give": Game.Instance.Player.ProvideContainer()[int.Parse(arg)].Tram = new ItemStack(Item.Registry[rest], 1); break;
			default: Console.WriteLine("host: unknown input command " + w[0]); break;
		}
	}

	/// <summary>
	/// FindObjectsOfType returns only active objects, so children of an inactive menu are not
	/// found; the first name match wins.
	/// </summary>
	static T Find<T>(string name) where T : Component
	{
		T c = UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(x => x.name == name);
		if (c == null) Console.WriteLine($"host: no active {typeof(T).Name} named {name}");
		return c;
	}

	/// <summary>Prints what the current scene shows.</summary>
	public static void Report()
	{
		string scene = SceneManager.GetActiveScene().name;
		Console.WriteLine($"report: scene {scene}, frame {Time.frameCount}, timeScale {Time.timeScale}");
		// Each block below prints lines only for the scene it checks; the noise texture check at
		// the end runs in every scene.
		if (scene == "MainScene" && Game.Instance != null)
		{
			Game g = Game.Instance;
			Console.WriteLine($"report: mode {g.gameMode}, ticks {g.Ticks}");
			GameObject chat = GameObject.Find("ChatContent");
			if (chat != null)
				Console.WriteLine("report: chat " + string.Join(" | ", chat.GetComponentsInChildren<Text>().Select(t => t.text)));
			EntityPlayer p = g.Player;
			if (p != null)
			{
				Console.WriteLine($"report: player {p.Position} velocity {p.Velocity} state {p.StateComponent.CurrentStateType} slot {p.Hotbar.ActiveSlotNum} health {p.HealthComponent.Health:F2} frost {p.HealthComponent.Frost:F2}");
				// The block name is taken two blocks below the player's block position.
				Console.WriteLine($"report: block under the player {g.World.GetBlockState(p.BlockPos.Down(2)).Block.Name}, other players {g.OtherPlayers.Count} ({string.Join(", ", g.OtherPlayers.Values.Select(o => o.UserName))}), entities {g.World.GetEntities<EntityBase>().Count}");
				// Searches inactive renderers too, takes the first tagged "Player" and reads its
				// material's _RealTex; "baked" is printed when that texture is the model's
				// RealTexture.
				Texture sheet = p.PlayerModel.GetComponentsInChildren<SpriteRenderer>(true).Where(r => r.CompareTag("Player")).Select(r => r.sharedMaterial?.GetTexture("_RealTex")).FirstOrDefault();
				// GetComponentsInChildren includes the container's own RectTransform first, so
				// Skip(1) leaves only the bars, printed as name=width.
				Console.WriteLine($"report: bars {string.Join(" ", GameObject.Find("HealthContainer")?.GetComponentsInChildren<RectTransform>().Skip(1).Select(r => $"{r.name}={r.sizeDelta.x}") ?? new string[0])}, player sheet {(sheet == null ? "none" : $"{sheet.width}x{sheet.height}{(sheet == p.PlayerModel.RealTexture ? " baked" : "")}")}");
				Console.WriteLine($"report: holding {p.Hotbar.GetActiveItemStack()}");
			}
			// Counts pixels of a global light texture whose red channel is above zero.
			int Lit(string texture) => ((Texture2D)Shader.GetGlobalTexture(texture)).GetPixels32().Count(c => c.r > 0);
			Console.WriteLine($"report: night {Shader.GetGlobalFloat("_NightFactor"):F3} sky {UnityEngine.Camera.main.backgroundColor}, lit cells local {Lit("_LightLocalTex")} sky {Lit("_LightSkyTex")}, light debug {g.LightSystem.Debug.Show}, names shown {g.PlayersOrg?.GetComponentsInChildren<NameText>().Length}");
			Console.WriteLine($"report: notification '{GameObject.Find("Notification").GetComponent<FontObject>().Text}' debug '{GameObject.Find("Debug").GetComponent<FontObject>().Text.Replace("\n", " ")}'");
		}
		else if (scene == "TitleScreen")
		{
			Console.WriteLine($"report: auth {Authentication.State} user {Authentication.Username}, config server {GameConfig.IsServer} client {GameConfig.ConnectMultiplayer} ip {GameConfig.IPAddress} port {GameConfig.Port}, fullscreen {Screen.fullScreen}");
			AudioMixer mixer = Resources.Load<AudioMixer>("Sounds/00_Master");
			Console.WriteLine("report: mixer " + string.Join(" ", new[] { "VolMaster", "VolSounds", "VolUI", "VolMusic", "VolFootsteps" }.Select(n => mixer.GetFloat(n, out float v) ? $"{n}={v}" : $"{n}=unset")));
		}
		// Looked up by name in every scene; prints the pixel count and the min, max and mean of
		// the red channel.
		GameObject tex = GameObject.Find("Noise Texture");
		if (tex != null)
		{
			Color32[] px = tex.GetComponent<SpriteRenderer>().sprite.texture.GetPixels32();
			Console.WriteLine($"report: noise texture {px.Length} pixels, min {px.Min(c => c.r)} max {px.Max(c => c.r)} mean {px.Average(c => c.r):F1}");
		}
	}

	static GameObject Make(string name, Transform parent = null, params Type[] components)
	{
		GameObject g = new GameObject(name, components);
		// worldPositionStays false keeps the child's local position, rotation and scale relative
		// to the new parent.
		if (parent != null) g.transform.SetParent(parent, false);
		return g;
	}

	/// <summary>
	/// RectTransform is added before the listed components, so those UI components are attached to
	/// a rect-based object.
	/// </summary>
	static GameObject UiObject(string name, Transform parent, params Type[] components)
	{
		GameObject g = Make(name, parent);
		g.AddComponent<RectTransform>();
		foreach (Type t in components) g.AddComponent(t);
		return g;
	}

	/// <summary>
	/// Camera.main finds this camera through the MainCamera tag; the orthographic size is half the
	/// screen height in world units, e.g. GameScreen.H 240 and PPU 16 give 7.5.
	/// </summary>
	static void Camera<T>() where T : Component
	{
		GameObject cam = Make("Main Camera", null, typeof(Camera));
		cam.tag = "MainCamera";
		cam.GetComponent<Camera>().orthographicSize = GameScreen.H / 2f / GameScreen.PPU;
		// z of -10 keeps the camera in front of objects at z 0.
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<T>();
	}

	/// <summary>
	/// The lambdas capture o, so each builder reads the options when its scene is built, including
	/// later loads of that scene.
	/// </summary>
	public static void RegisterScenes(Options o)
	{
		SceneManager.Register("TitleScreen", BuildTitleScreen);
		SceneManager.Register("MainScene", () => BuildMainScene(o));
		SceneManager.Register("NoiseVisualizer", () => BuildNoiseVisualizer(o));
		SceneManager.Register("NoiseTest", () => Make("NoiseTest", null, typeof(NoiseTest)));
	}

	static void BuildMainScene(Options o)
	{
		Camera<PixelCamera>();
		// The DebugConfig fields are copied from the command-line options before GameRunner is
		// created.
		DebugConfig config = Make("DebugConfig", null, typeof(DebugConfig)).GetComponent<DebugConfig>();
		config._isServer = o.Server;
		config._ConnectMultiplayer = o.Client;
		config._IPAddress = o.Address;
		config._Port = o.Port;
		config._dontLoadFromDisk = o.DontLoad;
		// Report reads these two FontObjects by the names "Debug" and "Notification".
		Make("Debug", null, typeof(FontObject));
		Make("Notification", null, typeof(FontObject));

		Transform canvas = UiObject("Canvas", null, typeof(Canvas)).transform;
		GameObject panelMain = UiObject("PanelMain", canvas);
		UiObject("HotbarInv", panelMain.transform);
		GameObject chat = UiObject("ChatObject", canvas);
		GameObject chatPanel = UiObject("ChatPanel", chat.transform, typeof(Image));
		GameObject chatContent = UiObject("ChatContent", chatPanel.transform, typeof(VerticalLayoutGroup));
		GameObject input = UiObject("ChatInput", chatPanel.transform, typeof(InputField));
		// Starts inactive, so Find cannot reach the chat input until other code activates it.
		input.SetActive(false);
		// The chat line template returned for "ChatText" gets a RectTransform and a Text before
		// ChatBox takes it as TextObject.
		GameObject textPrefab = (GameObject)Resources.Placeholder(typeof(GameObject), "ChatText");
		textPrefab.AddComponent<RectTransform>();
		textPrefab.AddComponent<Text>();
		ChatBox box = chat.AddComponent<ChatBox>();
		box.ChatPanel = chatPanel;
		box.ChatContent = chatContent;
		box.TextObject = textPrefab;
		box.InputField = input.GetComponent<InputField>();

		Make("EventSystem", null, typeof(EventSystem), typeof(GameInputModule));
		// Made last, once the config, camera, chat UI and event system above exist.
		Make("GameRunner", null, typeof(GameRunner));
	}

	static Button ButtonFor(string name, Transform parent, Action onClick)
	{
		Button b = UiObject(name, parent, typeof(Button)).GetComponent<Button>();
		b.onClick.AddListener(onClick);
		return b;
	}

	/// <summary>
	/// Volume sliders span -80 to 20; the new value is dropped by the lambda, and each handler
	/// below is an options setter whose slider is also assigned to an OptionsMenuUI field.
	/// </summary>
	static Slider SliderFor(string name, Transform parent, Action onChange)
	{
		Slider s = UiObject(name, parent, typeof(Slider)).GetComponent<Slider>();
		s.minValue = -80;
		s.maxValue = 20;
		s.onValueChanged.AddListener(_ => onChange());
		return s;
	}

	static void BuildTitleScreen()
	{
		Camera<MenuPixelCamera>();
		Make("MenuRunner", null, typeof(MenuRunner));
		GameObject introObject = Make("Intro", null, typeof(Animator));
		IntroController intro = introObject.AddComponent<IntroController>();
		intro.AS1 = introObject.AddComponent<AudioSource>();
		intro.AS2 = introObject.AddComponent<AudioSource>();

		Transform canvas = UiObject("Canvas", null, typeof(Canvas)).transform;
		Make("EventSystem", null, typeof(EventSystem), typeof(GameInputModule));
		Transform menus = UiObject("Menus", canvas).transform;

		// All four menu components share one object, so their buttons, fields and sliders all hang
		// under MainMenu.
		GameObject main = UiObject("MainMenu", menus, typeof(MainMenu), typeof(SinglePlayerMenu), typeof(MultiPlayerMenu), typeof(OptionsMenuUI));
		// Inactive at first, so its controls cannot be reached by the script's click, type, slide
		// or toggle until it is shown; LoginMenu receives it through its MainMenu field.
		main.SetActive(false);
		MainMenu mainMenu = main.GetComponent<MainMenu>();
		SinglePlayerMenu single = main.GetComponent<SinglePlayerMenu>();
		MultiPlayerMenu multi = main.GetComponent<MultiPlayerMenu>();
		OptionsMenuUI options = main.GetComponent<OptionsMenuUI>();
		ButtonFor("PlayButton", main.transform, mainMenu.PlayGame);
		ButtonFor("QuitButton", main.transform, mainMenu.QuitGame);
		ButtonFor("LogoutButton", main.transform, mainMenu.Logout);
		ButtonFor("SinglePlayerButton", main.transform, single.PlayGame);
		InputField ip = UiObject("IPField", main.transform, typeof(InputField)).GetComponent<InputField>();
		ip.onEndEdit.AddListener(multi.ChangeIP);
		InputField port = UiObject("PortField", main.transform, typeof(InputField)).GetComponent<InputField>();
		port.onEndEdit.AddListener(multi.ChangePort);
		Toggle server = UiObject("ServerToggle", main.transform, typeof(Toggle)).GetComponent<Toggle>();
		server.onValueChanged.AddListener(multi.MakeServer);
		ButtonFor("MultiPlayerButton", main.transform, multi.PlayGame);
		options.masterSlider = SliderFor("MasterSlider", main.transform, options.setMasterVolume);
		options.sfxSlider = SliderFor("SFXSlider", main.transform, options.setSFXVolume);
		options.UISlider = SliderFor("UISlider", main.transform, options.setUIVolume);
		options.musicSlider = SliderFor("MusicSlider", main.transform, options.setMusicVolume);
		options.footstepsSlider = SliderFor("FootstepsSlider", main.transform, options.setFootstepsVolume);
		options.fullscreenToggle = UiObject("FullscreenToggle", main.transform, typeof(Toggle)).GetComponent<Toggle>();
		// The toggle's new value is ignored; toggleFullscreen is called on every change.
		options.fullscreenToggle.onValueChanged.AddListener(_ => options.toggleFullscreen());

		GameObject login = UiObject("LoginMenu", menus);
		InputField name = UiObject("NameField", login.transform, typeof(InputField)).GetComponent<InputField>();
		LoginMenu loginMenu = login.AddComponent<LoginMenu>();
		loginMenu.nameField = name;
		loginMenu.MainMenu = main;
		// ChangeUser runs on every edit of the name field, not only when editing ends.
		name.onValueChanged.AddListener(loginMenu.ChangeUser);
		ButtonFor("LoginButton", login.transform, loginMenu.LoginAttempt);
	}

	static void BuildNoiseVisualizer(Options o)
	{
		GameObject g = Make("NoiseVisualizer");
		NoiseVisualizer visualizer = g.AddComponent<NoiseVisualizer>();
		visualizer.seed = o.Seed;
		// Collects every concrete NoiseDemo subclass in NoiseDemo's assembly, so a chain name can
		// be any of them.
		Type[] demos = typeof(NoiseDemo).Assembly.GetTypes().Where(t => typeof(NoiseDemo).IsAssignableFrom(t) && !t.IsAbstract).ToArray();
		foreach (string name in o.Chain.Count > 0 ? o.Chain : new List<string> { "NoiseDemoFractalFBM" })
		{
			// An unknown name throws, listing every available demo name.
			Type t = demos.FirstOrDefault(d => d.Name == name) ?? throw new ArgumentException("no noise demo " + name + "; one of: " + string.Join(", ", demos.Select(d => d.Name)));
			// Components are added and appended to noiseDemos in chain order.
			visualizer.noiseDemos.Add((NoiseDemo)g.AddComponent(t));
		}
		// Inspector values: a field of the named demo (or of every demo having it) is set; a value naming a demo in the
		// chain links that component. Frequency is 1 unless set, since the fields' 0 samples one point for the whole picture.
		foreach (string set in o.Set.Prepend("frequency=1"))
		{
			// Splits at the first '=' only: "NoiseDemoA.octaves=4" gives name {"NoiseDemoA",
			// "octaves"} and value "4".
			string[] kv = set.Split('=', 2), name = kv[0].Split('.');
			// A one-part name targets every demo in the chain, a two-part one only demos of that
			// type.
			foreach (NoiseDemo d in visualizer.noiseDemos.Where(d => name.Length == 1 || d.GetType().Name == name[0]))
			{
				// name[^1] is the field name; a demo without that public field is skipped
				// silently.
				System.Reflection.FieldInfo f = d.GetType().GetField(name[^1]);
				if (f == null) continue;
				// A NoiseDemo-typed field is linked to the first chain component of the named
				// type; enum fields parse by member name; other values convert with invariant
				// culture, so "0.5" reads the same in every locale.
				f.SetValue(d, typeof(NoiseDemo).IsAssignableFrom(f.FieldType) ? visualizer.noiseDemos.First(x => x.GetType().Name == kv[1])
					: f.FieldType.IsEnum ? Enum.Parse(f.FieldType, kv[1]) : Convert.ChangeType(kv[1], f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
			}
		}
	}
}
