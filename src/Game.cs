/*
 * Singleton that starts, runs and stops a session in standalone, client or server mode. The
 * private constructor fixes the startup order: it applies configuration, picks the mode and gets
 * level data from disk or a server. It then initialises the registries and world, and spawns the
 * local player unless serving. Update runs the server-side work every frame, adds client work
 * outside server mode and network ticks in client mode. After Quit or a failed start it calls
 * Shutdown, which saves, tears down, and then returns to the title screen or quits.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Network.Server;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Game
{
    private static Game instance;

    public GameObject EntitiesOrg { get; private set; }
    public GameObject PlayersOrg { get; private set; }
    
    public AgentManager AgentManager;

    public Debug Debug { get; }
    public Notification Notification { get; }
    public FPS FPS { get; }
    public ChatBox Chat { get; set; }
    public MultiplayerClient MultiplayerClient;

    public static Game Instance => instance ??= new Game();

    /// <summary>
    /// These static shortcuts go through Instance, so using one before startup builds the game.
    /// </summary>
    public static GameObjects GameObjects => Instance.gameObjects;
    public static Particles Particles => Instance.particles;

    public static Biomes Biomes => Instance.biomes;

    private GameObjects gameObjects = new GameObjects();
    private Particles particles;
    private Biomes biomes;
    /// <summary>
    /// Set only in the constructor; Failure replaces the chosen mode when level data cannot be
    /// obtained.
    /// </summary>
    public readonly GameMode gameMode;
    private bool running;

    public enum GameMode { StandAlone, Client, Server, Failure }

    private Game()
    {
        DataPath = Application.persistentDataPath;
        AgentManager = new AgentManager();
        // When the scene is started directly rather than from the menu, the DebugConfig component
        // in the scene supplies the settings.
        if (!GameConfig.LoadedFromMenu)
        {
            UnityEngine.Object.FindObjectOfType<DebugConfig>().SetGameConfig();
        }

        Chat = GameObject.Find("ChatObject")?.GetComponent<ChatBox>(); 

        // Assigned early because objects built later in this constructor, such as FPS and Ticker,
        // read Game.Instance; the ??= in Instance assigns only after the constructor returns, so
        // without this a second Game would start.
        instance = this;
        running = true;
        // Server takes precedence: with both IsServer and ConnectMultiplayer set, the mode is
        // Server.
        if (GameConfig.IsServer)
            gameMode = GameMode.Server;
        else if (GameConfig.ConnectMultiplayer)
            gameMode = GameMode.Client;
        else
            gameMode = GameMode.StandAlone;
        GameScreen.Init();

        // Debug must exist before FPS and Ticker, whose constructors add lines to it.
        Debug = new Debug();
        Notification = new Notification();
        FPS = new FPS();
        InputManager = new InputManager();

        PlayerHandler = new PlayerHandler();
        LightSystem = new Lighting();
        LevelData = HandleConnection(gameMode);

        // A failed connection ends startup here with running false, so the first Update calls
        // Shutdown, which skips world teardown in Failure mode.
        if (LevelData == null)
        {
            gameMode = GameMode.Failure;
            running = false;
            return;
        }

        // A client starts its count at the server's tick so both share tick numbers.
        Ticker = gameMode == GameMode.Client ? new Ticker(MultiplayerClient.StartTick) : new Ticker();
        ColorProviders.Init();
        ModelDictionary.Init();
        BlockSpriteAtlas.Init();
        particles = new Particles();
        UISystem.Init();
        Blocks.Init();
        Items.Init();
        Entities.Init();
        biomes = new Biomes();
        AccidentalNoise.NoiseLib.Init();

        PreProcessor.Init();
        // Writes level.dat only when the level data has a directory, as it does when built from
        // GetSaveDirectory.
        LevelData.Save();
        PlayerHandler.PostInit();
        // For non-server modes StartWorld sets the time scale to 0; WaitForChunkPopulation
        // restores it.
        Zone = StartWorld();
        SetupAgents();

        CreateUnityObjects();
        // A connected client waits for chunks and ticks the chunk provider once before its player
        // is created.
        if (MultiplayerClient.IsConnected)
        {
            MultiplayerClient.WaitForChunks();
            World.ChunkProvider.Tick();

        }

        // A dedicated server has no local player.
        if (!IsServer)
            InitClientPlayer();

        if (IsServer)
            global::Assets.Scripts.Network.Server.Server.Instance.Start(GameConfig.Port);

        if (MultiplayerClient.IsConnected)
            MultiplayerClient.SetUsername(!string.IsNullOrEmpty(Authentication.Username) ? Authentication.Username : NameGenerator.GenerateName());

        global::Debug.Log($"Game Init Complete\nGame Mode: {gameMode}\nChunk saving: {ChunkLoader.CanSaveToDisk()}\nChunk loading: {ChunkProvider.CanLoadFromDisk()}");
    }

    private void CreateUnityObjects()
    {
        EntitiesOrg = new GameObject("Entities");
        PlayersOrg = new GameObject("Players");
    }

    /// <summary>
    /// The client object is created in every mode, so later calls on it need no null check; only
    /// client mode connects. Returns null when login or level data fails.
    /// </summary>
    private LevelData HandleConnection(GameMode mode)
    {
        MultiplayerClient = new MultiplayerClient();
        LevelData result;
        if (mode == GameMode.Client)
        {
            MultiplayerClient.ConnectAndLogin(GameConfig.IPAddress, GameConfig.Port);
            if (!MultiplayerClient.WaitForLogin())
            {
                global::Debug.Log("Could not connect to server");
                return null;
            }

            result = MultiplayerClient.WaitForLevelData();
            if (result == null)
            {
                global::Debug.Log("Unable to obtain level data");
                return null;
            }
        }
        else
        {
            result = new LevelData(GetSaveDirectory());
        }

        return result; 
    }

    public bool IsServer => gameMode == GameMode.Server;
    public bool IsClient => gameMode == GameMode.Client;
    public bool IsStandalone => gameMode == GameMode.StandAlone;

    public IPlanetProvider PlanetProvider { get; private set; }
    public Planet Planet { get; private set; }
    public Zone Zone { get; private set; }
    public World World => Zone.World;

    private Zone StartWorld()
    {
        // Non-server time stays frozen until WaitForChunkPopulation finds the player's
        // surroundings ready.
        if (!IsServer)
        {
            Time.timeScale = 0;
        }

        PlanetProvider = CreatePlanetProvider();
        Planet = PlanetProvider.Planet;
        return Planet.Zone;
    }

    public IPlanetProvider CreatePlanetProvider() => new PlanetProvider();

    public InputManager InputManager { get; }
    public EntityPlayer Player { get; private set; }
    public PlayerHandler PlayerHandler { get; private set; }
    /// <summary>
    /// A standalone save restores the player; otherwise the player starts at (0.5, 5.5). The player
    /// is then added, dressed by PaperDoll and registered with the player chunk map.
    /// </summary>
    private void InitClientPlayer()
    {
        Player = PlayerHandler.CreateClientPlayer(World, MultiplayerClient.PlayerId);
        if (!LoadPlayerFromDisk())
        {
            Player.Position = new Vector2(0.5f, 5.5f);
        }
        PlayerHandler.AddPlayer(World, Player);
        PaperDoll.Apply(Player);
        World.GetPlayerChunkMap().UpdateMovingPlayer(Player);
    }
    public Dictionary<Guid, EntityPlayer> OtherPlayers = new Dictionary<Guid, EntityPlayer>();
    /// <summary>
    /// Dictionary.Add throws on a repeated ID, so each remote player can be initialised only once
    /// until MultiplayerLeave removes it.
    /// </summary>
    public void InitNetworkPlayer(Guid playerId, Vector2 pos)
    {
        EntityPlayer player = PlayerHandler.CreateNetorkPlayer(World, playerId);
        player.Position = pos;
        PlayerHandler.AddPlayer(World, player);
        PaperDoll.Apply(player);
        OtherPlayers.Add(playerId, player);
    }

    public void SetPlayerActive(Guid playerId, bool active)
    {
        // Unknown IDs are ignored here and in MultiplayerLeave.
        if (OtherPlayers.TryGetValue(playerId, out EntityPlayer player))
        {
            player.SetModelActive(active);
        }
    }

    public void MultiplayerLeave(Guid playerId)
    {
        if (OtherPlayers.TryGetValue(playerId, out EntityPlayer player))
        {
            // The entity's removal is queued on the world, while the dictionary entry goes at
            // once.
            World.QueueEntityForRemoval(player);
            OtherPlayers.Remove(playerId);
        }
    }

    public Lighting LightSystem { get; }

    public void WaitForChunkPopulation()
    {
        // Acts only while time is frozen, that is, below 0.5.
        if (Time.timeScale < .5F)
        {
            ChunkPos origin = new ChunkPos(Player.BlockPos);
            bool vital = false;
            // Checks the 5 by 5 chunks around the player; for example, from chunk (3, -1) it
            // covers x 1 to 5 and y -3 to 1. Any ungenerated chunk postpones the unfreeze to a
            // later frame.
            for (int dy = -2; dy <= 2; dy++)
            for (int dx = -2; dx <= 2; dx++)
            {
                ChunkPos pos = new ChunkPos(origin.X + dx, origin.Y + dy);
                if (!World.IsChunkGenerated(pos))
                    return;
                Chunk chunk = World.GetChunkFromChunkPos(pos);
                if (chunk.Dirty)
                {
                    // Dirty chunks are queued for immediate remeshing.
                    ClientChunkManager.AddChunkToRemeshImmediateQueue(chunk);
                    vital = true;
                }
                    
            }
            
            // Standalone waits another frame whenever a remesh was queued; other modes unfreeze
            // regardless.
            if (vital && IsStandalone)
                return;

            Time.timeScale = 1;
        }
    }

    public void SetupAgents()
    {

    }

    public Ticker Ticker { get; }
    public long Updates { get; private set; }
    public long Ticks => Ticker.Ticks;

    /// <summary>
    /// Updates counts only running frames; Debug refreshes on every fifteenth value.
    /// </summary>
    public void Update()
    {
        if (running)
        {
            ServerUpdate();
            if (gameMode != GameMode.Server)
            {
                ClientUpdate();
            }

            if (gameMode == GameMode.Client)
                MultiplayerClient.Tick();

            Updates++;
        }
        else
        {
            Shutdown();
        }
    }

    /// <summary>
    /// Client-side per-frame work, skipped in server mode.
    /// </summary>
    private void ClientUpdate()
    {
        float deltaTime = Time.deltaTime;

        GameScreen.Update();
        BlockSpriteAtlas.Update();
        InputManager.Update();
        LightSystem.Update();
        Sound.Update(deltaTime);
        WaitForChunkPopulation();
        FPS.Update();
        Debug.Update();
        Notification.Update();
    }

    private void ServerUpdate()
    {
        float deltaTime = Time.deltaTime;
        AgentManager.Update(deltaTime);
        // Agent and world ticks run at most once per frame, at the Ticker's rate, while
        // AgentManager.Update and World.Update run every frame.
        if (Ticker.Tick(deltaTime))
        {
            AgentManager.Tick();
            World.Tick();
            if (IsServer)
                Server.Instance.Tick();
        }
        World.Update();
    }

    public LevelData LevelData { get; private set; }
    public static string DataPath { get; set; }

    /// <summary>
    /// Builds DataPath/Saves/World, adds a server subfolder in server mode, and creates the
    /// directory if missing.
    /// </summary>
    public string GetSaveDirectory()
    {
        string saveLocation = Path.Combine(DataPath, "Saves", "World");
        if (gameMode == GameMode.Server)
            saveLocation = Path.Combine(saveLocation, "server");

        if (!Directory.Exists(saveLocation))
            Directory.CreateDirectory(saveLocation);

        return saveLocation;
    }

    private bool LoadPlayerFromDisk()
    {
        // Only standalone mode loads a player save; returns false when the file is absent.
        if (IsStandalone)
        {
            string file = Path.Combine(GetSaveDirectory(), "playersave.dat");
            if (File.Exists(file))
            {
                Player.Read(NBTHelper.Read(Path.Combine(Instance.GetSaveDirectory(), "playersave.dat")));
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Create truncates any existing file, so no old trailing bytes remain. Only
    /// IOException is caught, and the stream is not closed when the write throws.
    /// </summary>
    private void SavePlayerStateFromDisk()
    {
        try
        {
            FileStream fileStream = File.Open(Path.Combine(GetSaveDirectory(), "playersave.dat"), FileMode.Create);
            byte[] data = NBTHelper.Write(Player.Write(new NBTCompound()), NBTCompressionType.zlib, "player").Write();
            fileStream.Write(data, 0, data.Length);
            fileStream.Close();
        }
        catch (IOException e)
        {
            global::Debug.LogWarning(e.Message);
        }
    }
    
    /// <summary>
    /// Failure mode skips world and registry teardown because neither was created. Region file
    /// references are cleared in every mode.
    /// </summary>
    public void Shutdown()
    {
        MultiplayerClient.Shutdown();
        if (IsStandalone)
            SavePlayerStateFromDisk();

        // The server stops while the world is still open: Stop saves the connected players and the chunks.
        if (IsServer)
        {
            global::Assets.Scripts.Network.Server.Server.Instance.Stop();
            RegionFileManager.ClearRegionFileReferences();
        }

        if (gameMode != GameMode.Failure)
        {
            Camera.main.GetComponent<PixelCamera>().SetTarget(null);
            World.Close();
            Zone = null;
            Player = null;
            OtherPlayers.Clear();
            Items.Shutdown();
            Blocks.Shutdown();
            Biome.Registry.Close();
        }

        RegionFileManager.ClearRegionFileReferences();

        // Clearing the singleton lets the next Game.Instance access build a fresh game, for
        // example after returning to the title screen.
        instance = null;
        if (GameConfig.LoadedFromMenu)
        {
            global::Debug.Log("Returning to TitleScreen");
            SceneManager.LoadScene("TitleScreen");
        }
        else
        {
            global::Debug.Log("Stopping Unity");
            StopUnity();
        }
    }

    public static void StopUnity()
    {
        UnityEngine.Application.Quit();
    }
    public bool IsUnityEditor()
    {
        return false;
    }
    /// <summary>
    /// Only clears the flag; Shutdown runs on the next Update.
    /// </summary>
    public void Quit() => running = false;

    /// <summary>
    /// Milliseconds since the Unix epoch, in UTC.
    /// </summary>
    public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
}
