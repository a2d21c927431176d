/*
 * Runs the multiplayer side of the game as a TCP server between client sockets and the shared Game
 * world. Accept and receive callbacks on socket threads split the byte stream into packets and
 * pass each to HandleMessage. HandleMessage answers or relays simple messages at once, and queues
 * world-changing ones in messageQueue and newly joined players in playersToinit. Tick drains those
 * queues, syncs nearby entities and streams chunks to each player, autosaves chunks and
 * periodically drops silent players. The Players dictionary is shared by both sides, and most
 * methods that walk it lock it. Saved player entity data lives in _lastKnownPlayerPositions and
 * players.dat.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Network.Messages;
using DedicatedServer;
using UnityEngine;

namespace Assets.Scripts.Network.Server
{
    public class Server
    {
        /// <summary>
        /// Creates the single instance on first access. The constructor also assigns _instance, so
        /// a Server.Instance call made while the constructor is still running returns this object
        /// instead of building a second one.
        /// </summary>
        public static Server Instance
        {
            get
            {
                if (_instance == null) {
                    _instance = new Server();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Both timers are in DateTime ticks of 100 ns and are compared with differences of
        /// DateTime.Now.Ticks: 100,000,000 × 100 ns = 10 s, and 3,000,000,000 × 100 ns = 300 s.
        /// </summary>
        private const long TIMEOUT = 100000000; // 10 seconds
        private const long AUTOSAVE_TIMER = 3000000000; // 5 mins.
        /// <summary>
        /// Counted in calls to Tick, not in time. Tick tests with &gt;, so the counter runs 1..201
        /// and CheckPlayerStatus runs once every 201 ticks.
        /// </summary>
        private const int STATUS_CHECK_TICK_COUNT = 200; //10 seconds.
        private int _ticksSinceStatusCheck = 0;
        /// <summary>
        /// Set when the object is constructed, so the first chunk autosave comes five minutes after
        /// construction, not five minutes after Start.
        /// </summary>
        private DateTime _lastSave = DateTime.Now;

        /// <summary>
        /// HandleMessage fills this from socket threads when a player sends its first state, and
        /// Tick drains it to spawn that player's entity on the game side.
        /// </summary>
        private ConcurrentQueue<Guid> playersToinit = new ConcurrentQueue<Guid>();
        /// <summary>
        /// Receive threads queue here the messages that must touch the world, and ProcessMessages
        /// applies them during Tick.
        /// </summary>
        private ConcurrentQueue<BaseMessage> messageQueue = new ConcurrentQueue<BaseMessage>();

        /// <summary>
        /// Holds only logged-in players that have sent at least one state update, keyed by the id
        /// taken from their login token. A connection that has not got that far exists only as the
        /// ConnectedPlayer carried by its receive callback.
        /// </summary>
        public ConcurrentDictionary<Guid, ConnectedPlayer> Players = new ConcurrentDictionary<Guid, ConnectedPlayer>();

        private Socket _serverSocket;

        private static Server _instance;

        /// <summary>
        /// Maps a player id string to that player's entity NBT. It is written when a player times
        /// out or the server stops, persisted to players.dat, and read back into the entity when
        /// the same id joins again.
        /// </summary>
        private NBTCompound _lastKnownPlayerPositions = new NBTCompound();
        private string SaveFileDirectory => Directory.GetCurrentDirectory();

        /// <summary>
        /// The drop range is larger than the add range, so a player hovering near one distance is
        /// not shown and hidden on every update. Between 30 and 40 units the current visibility
        /// stays as it is.
        /// </summary>
        float DROP_DISTANCE = 40f;
        float ADD_DISTANCE = 30;
        private ServerCommandProcessor commandProcessor;

        /// <summary>
        /// Order matters here. The config must exist before the command processor is built from it,
        /// and LoadPlayerStatesFromDisk creates the save subfolder that later player saves rely on.
        /// </summary>
        private Server()
        {
            _instance = this;

            commandProcessor = new ServerCommandProcessor(LoadCreateConfig(), this);

            LoadPlayerStatesFromDisk();
        }

        /// <summary>
        /// Resolved against the process's current working directory on each access, not against the
        /// game's save directory.
        /// </summary>
        private string CONFIG_PATH => Path.Combine(Directory.GetCurrentDirectory(), "server.cfg");

        /// <summary>
        /// An existing file is parsed as JSON into ServerConfig. A missing file is written with
        /// defaults and a placeholder password, so later starts read the same settings back.
        /// </summary>
        private ServerConfig LoadCreateConfig()
        {
            if (File.Exists(CONFIG_PATH))
            {
                return JsonUtility.FromJson<ServerConfig>(File.ReadAllText(CONFIG_PATH));
            }
            else
            {
                var config = new ServerConfig()
                {
                    Password = "CHANGE_ME"
                };
                File.WriteAllText(CONFIG_PATH, JsonUtility.ToJson(config));
                return config;
            }
        }

        /// <summary>
        /// Disconnects every player whose last received data is older than TIMEOUT, saving that
        /// player's entity state first.
        /// </summary>
        internal void CheckPlayerStatus()
        {
            // Timed-out players are collected in the first loop, then removed, marked as left and
            // announced in the second.
            List<ConnectedPlayer> toDisconnect = new List<ConnectedPlayer>();

            lock (Players)
            {
                foreach (var player in Players.Values)
                {
                    // Only ReadCallback sets lastHeardFrom, when bytes arrive, so zero means
                    // nothing has been received yet and the player cannot time out.
                    if (player.lastHeardFrom > 0)
                    {
                        // Example: if the last data came at tick T and now is T + 100,000,001, the
                        // difference exceeds TIMEOUT (10 s) and the player is dropped.
                        if (DateTime.Now.Ticks - player.lastHeardFrom > TIMEOUT)
                        {
                            if (player.Socket.Connected)
                            {
                                player.Socket.Shutdown(SocketShutdown.Both);
                                player.Socket.Close();
                            }

                            toDisconnect.Add(player);
                            // Reads the game-side entity that Tick's init step created for this
                            // player. The whole players.dat file is rewritten once for each
                            // timed-out player.
                            _lastKnownPlayerPositions[player.PlayerId.ToString()] =
                                Game.Instance.OtherPlayers[player.PlayerId.Value].Write(new NBTCompound());
                            SavePlayerStatesToDisk();
                            Debug.Log("Disconnecting Player from timeout");
                        }
                    }
                }

                foreach (var playerToRemove in toDisconnect)
                {
                    ConnectedPlayer removed;
                    // Only a successful removal leads to MultiplayerLeave and the disconnect
                    // broadcast, so each of these happens at most once per player.
                    if (Players.TryRemove(playerToRemove.PlayerId.Value, out removed))
                    {
                        Game.Instance.MultiplayerLeave(playerToRemove.PlayerId.Value);
                        var despawnMessage = new DisconnectMessage()
                        {
                            PlayerId = playerToRemove.PlayerId.Value
                        };
                        var data = despawnMessage.Serialize();
                        // ForwardToAll locks Players again on the same thread, which C# lock
                        // allows because monitors are reentrant.
                        ForwardToAll(data, playerToRemove.PlayerId.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the player by user name among the game-side player entities and kicks only the
        /// first match when names repeat. Returns null when no entity has that name.
        /// </summary>
        public Guid? KickPlayer(string name)
        {
            var player = Game.Instance.OtherPlayers.Values.ToList().FirstOrDefault(x => x.UserName == name);
            if (player != null)
            {
                lock (Players)
                {
                    // Closing errors are swallowed, including the KeyNotFoundException thrown when
                    // the entity's id is not in Players, so the broadcast and removal below still
                    // run.
                    try
                    {
                        Players[player.PlayerId.Value].Socket.Shutdown(SocketShutdown.Both);
                        Players[player.PlayerId.Value].Socket.Close(0);
                    }
                    catch (Exception e)
                    {
                    }
                    var despawnMessage = new DisconnectMessage()
                    {
                        PlayerId = player.PlayerId.Value
                    };
                    var data = despawnMessage.Serialize();
                    // The broadcast goes out before TryRemove, but ForwardToAll skips this id, so
                    // the kicked player is not sent its own disconnect.
                    ForwardToAll(data, player.PlayerId.Value);
                    
                    ConnectedPlayer removed;
                    Players.TryRemove(player.PlayerId.Value, out removed);
                    Game.Instance.MultiplayerLeave(player.PlayerId.Value);
                }
                return player.PlayerId;
            }

            return null;
        }

        public bool IsRunning { get; private set; }

        /// <summary>
        /// On any failure the error is logged and IsRunning stays false. On success the first
        /// BeginAccept is armed here, and each AcceptCallback arms the next one.
        /// </summary>
        public void Start(int port)
        {
            try
            {
                // Binds the configured address (DebugConfig gives 127.0.0.1), or every interface when none is set.
                IPEndPoint localEP = new IPEndPoint(string.IsNullOrEmpty(GameConfig.IPAddress) ? IPAddress.Any : IPAddress.Parse(GameConfig.IPAddress), port);

                _serverSocket = new Socket(SocketType.Stream, ProtocolType.Tcp);

                _serverSocket.NoDelay = true;
                // Bind the socket to the local endpoint and listen for incoming connections.
                _serverSocket.Bind(localEP);
                // The backlog of 100 limits connections waiting to be accepted, not the number of
                // players.
                _serverSocket.Listen(100);
                Debug.Log($"Listening in {localEP.Address.ToString()}:{port}");
                _serverSocket.BeginAccept(new AsyncCallback(AcceptCallback), _serverSocket);
                Debug.Log("Waiting for a connections...");

                IsRunning = true;

            }
            catch (Exception e)
            {
                Debug.Log("Error in Listen Exiting: " + e.Message);
            }
        }

        /// <summary>
        /// Closes client sockets, saves all chunks and then closes the listener. Closing the
        /// listener makes the pending accept complete with an exception, which AcceptCallback
        /// handles.
        /// </summary>
        public void Stop()
        {
            // Players still connected are saved with the rest; this runs before the world closes.
            foreach (var player in Players.Values)
                if (Game.Instance.OtherPlayers.TryGetValue(player.PlayerId.Value, out EntityPlayer entity))
                    _lastKnownPlayerPositions[player.PlayerId.ToString()] = entity.Write(new NBTCompound());
            SavePlayerStatesToDisk();
            foreach (var player in Players.Values)
            {
                if (player.Socket.Connected)
                {
                    player.Socket.Shutdown(SocketShutdown.Both);
                    player.Socket.Close();
                }
            }


            if (_serverSocket.Connected)
            {
                _serverSocket.Shutdown(SocketShutdown.Both);
            }

            DedicatedServer.ChunkHelper.SaveAllChunks();
            
            _serverSocket.Close();
            IsRunning = false;
        }

        /// <summary>
        /// Creating the server folder matters because SavePlayerStatesToDisk opens players.dat with
        /// FileMode.Create, which makes the file but not missing folders. When there is no file,
        /// the empty compound from the field initializer stays in place.
        /// </summary>
        private void LoadPlayerStatesFromDisk()
        {
            if (!Directory.Exists(Path.Combine(Game.Instance.GetSaveDirectory(), "server")))
            {
                Directory.CreateDirectory(Path.Combine(Game.Instance.GetSaveDirectory(), "server"));
            }

            if (File.Exists(Path.Combine(Game.Instance.GetSaveDirectory(), "server/players.dat")))
            {
                _lastKnownPlayerPositions =
                    NBTHelper.Read(Path.Combine(Game.Instance.GetSaveDirectory(), "server/players.dat"));
            }
        }

        /// <summary>
        /// FileMode.Create truncates any old file, and the whole compound is written
        /// gzip-compressed under the root name "_lastKnownPlayerPositions". Only IOException is
        /// caught and logged; other exceptions reach the caller.
        /// </summary>
        private void SavePlayerStatesToDisk()
        {
            try
            {
                var fs = File.Open(Path.Combine(Game.Instance.GetSaveDirectory(), "server/players.dat"), FileMode.Create);

                var root = NBTHelper.Write(
                    _lastKnownPlayerPositions,
                    NBTCompressionType.gzip,
                    "_lastKnownPlayerPositions");
                var bytes = root.Write();
                fs.Write(bytes, 0, bytes.Length);
                fs.Close();
            }
            catch (IOException e)
            {
                Debug.LogWarning(e.Message);
            }
        }

        /// <summary>
        /// Applies queued messages on the thread that calls Tick, so the world is changed only
        /// there. It loops until the queue reads empty, so messages enqueued while it runs can
        /// still be handled in the same call.
        /// </summary>
        private void ProcessMessages()
        {
            while (!messageQueue.IsEmpty)
            {
                BaseMessage message;
                if (messageQueue.TryDequeue(out message))
                {
                    // HandleMessage never enqueues Login, UpdateState, DespawnEntity, GetUsername
                    // or PlaySound, so their cases do nothing. An unknown header is logged.
                    switch (message.Header)
                    {
                        case MessageHeader.Login:
                            break;
                        case MessageHeader.UpdateState:
                            break;
                        case MessageHeader.UpdateBlock:
                            var blockUpdate = (UpdateBlockMessage) message;
                            Game.Instance.World.SetBlockState(blockUpdate.BlockPos, BlockState.FromInt(blockUpdate.NewBlockData));
                            break;
                        case MessageHeader.DespawnEntity:
                            break;
                        case MessageHeader.GetUsername:
                            break;
                        case MessageHeader.PlaySound:
                            break;
                        case MessageHeader.SpawnEntity:
                            var spawn_msg = (SpawnEntityMessage) message;
                            EntityBase entity = Entities.Build(Game.Instance.World, spawn_msg.EntityData);
                            Game.Instance.World.AddEntity(entity);
                            break;
                        case MessageHeader.PlayerUse:
                            var use = (PlayerUseMessage) message;
                            // The block found at the used position decides the effect. The acting
                            // entity is looked up by the id that HandleMessage stamped onto the
                            // message.
                            BlockState state = Game.Instance.World.GetBlockState(use.BlockPos);
                            state.Block.OnUse(Game.Instance.World, use.BlockPos, state, use.BlockPos.Vector2,
                                Game.Instance.OtherPlayers[use.SendingPlayer]);
                            break;
                        case MessageHeader.SetUsername:
                            var update = (UpdateUsernameMessage) message;
                            Game.Instance.OtherPlayers[update.UserId].UserName = update.UserName;
                            break;
                        case MessageHeader.PlayerInteract:
                            var interact = (PlayerInteractMessage) message;
                            if (!Game.Instance.OtherPlayers.ContainsKey(interact.PlayerId))
                            {
                                // This continue belongs to the while loop, so when the player's
                                // entity is gone the message is dropped and the next queued one is
                                // read.
                                continue;
                            }

                            Game.Instance.OtherPlayers[interact.PlayerId].Interact(interact.AimPos, interact.Mode);
                            break;
                        case MessageHeader.UpdateSlot:
                            var updateSlotMessage = (UpdateSlotMessage) message;

                            // An empty byte array stands for an empty slot; any other bytes are
                            // read as item NBT.
                            ItemStack newSlot = updateSlotMessage.Slot.Length == 0
                                ? Items.EMPTY
                                : new ItemStack(NBTHelper.Read(updateSlotMessage.Slot));

                            Game.Instance.World.UpdateEntitiesContainer(
                                updateSlotMessage.EntityId, newSlot, updateSlotMessage.Index, updateSlotMessage.ContainerId);
                            break;
                        // Answers a client's chunk request. The chunk is loaded or generated,
                        // serialized to uncompressed NBT, and sent back only to the requester
                        // under the same coordinates.
                        case MessageHeader.ChunkFile:
                            var loadChunkMessage = (LoadChunkMessage) message;
                            byte[] bytes = NBTHelper.Serialize(ChunkHelper.GetOrCreateChunk(loadChunkMessage.ChunkPos)
                                .SaveToCompound(new NBTCompound()), NBTCompressionType.none);

                            var confirm = new LoadChunkMessage(loadChunkMessage.ChunkPos.X,
                                loadChunkMessage.ChunkPos.Y, bytes).Serialize();

                            Debug.Log($"Sending chunk {loadChunkMessage.XPosition} {loadChunkMessage.YPosition}");
                            Send(Players[message.SendingPlayer].Socket, confirm);
                            break;
                        case MessageHeader.Chat:
                            var chat = (ChatMessage) message;
                            // A command's result goes only to its sender, with an empty sender id.
                            // Plain chat is relayed as-is to everyone else and is not echoed back
                            // to the sender.
                            if (chat.IsCommand())
                            {
                                var result = commandProcessor.ProcessCommand(chat.Message, chat.SendingPlayer);
                                Send(Players[chat.SendingPlayer].Socket, new ChatMessage()
                                {
                                    SendingPlayer = Guid.Empty,
                                    Message = result
                                });
                            }
                            else
                            {
                                ForwardToAll(chat.Serialize(), chat.SendingPlayer);
                            }

                            break;
                        default:
                            Debug.LogWarning("Got Garbage");
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs in this order: spawn newly joined players, take this tick's entity update batch,
        /// apply queued messages, sync each player's entities, stream chunks, tick the chunk
        /// provider, then autosave and check player status.
        /// </summary>
        public void Tick()
        {
            while (!playersToinit.IsEmpty)
            {
                Guid playerToInstantiate;
                ConnectedPlayer playerData;
                // An id whose player has already left Players is dequeued and dropped without
                // spawning anything.
                if (playersToinit.TryDequeue(out playerToInstantiate)
                    && Players.TryGetValue(playerToInstantiate, out playerData))
                {
                    // The entity first spawns at the reported position. For a returning id it is
                    // then overwritten from its saved NBT, so the saved state wins.
                    Game.Instance.InitNetworkPlayer(playerToInstantiate, playerData.CurrentPos.Vector2);
                    var playerEntity = Game.Instance.OtherPlayers[playerToInstantiate];
                    if (_lastKnownPlayerPositions.ContainsKey(playerToInstantiate.ToString()))
                    {
                        var lastPos = _lastKnownPlayerPositions.Compound(playerToInstantiate.ToString());

                        Game.Instance.OtherPlayers[playerToInstantiate].Read(lastPos);
                    }

                    // LastKnownState is rebuilt from the entity, so the per-player loop below
                    // applies the restored position rather than the client's first report.
                    Players[playerToInstantiate].LastKnownState = new MultiplayerState()
                    {
                        XPosition = playerEntity.Position.x,
                        YPosition = playerEntity.Position.y,
                        XVelocity = playerEntity.Velocity.x,
                        YVelocity = playerEntity.Velocity.y
                    };

                    // The client receives its own id and full entity NBT; this is how a returning
                    // player gets its saved state back.
                    Send(Players[playerToInstantiate].Socket, new InitPlayerMessage()
                    {
                        PlayerId = playerToInstantiate,
                        PlayerNBTBytes = NBTHelper.Serialize(
                            Game.Instance.OtherPlayers[playerToInstantiate].Write(new NBTCompound()), NBTCompressionType.none)
                    });
                }
            }

            // Fetched once per tick and sent unchanged to every synced player, so all clients get
            // the same batch.
            byte[] updates = PendingEntityUpdateStore.GetNextUpdate();

            ProcessMessages();
            lock (Players)
            {
                foreach (var player in Players.Values)
                {
                    // A player with no stored state yet is skipped for this tick.
                    if (player.LastKnownState != null)
                    {
                        Game.Instance.OtherPlayers[player.PlayerId.Value].UpdateState(player.LastKnownState);
                        List<EntityBase> entities = new List<EntityBase>();
                        // The query area is a 100 by 100 square centred on the player. At (10, 0)
                        // it spans x -40..60 and y -50..50, and only entities flagged
                        // SyncMultiplayer count.
                        Game.Instance.World.GetEntities(entities,
                            new Rect(player.CurrentPos.Vector2 - new Vector2(50, 50), new Vector2(100, 100)),
                            entity => entity.SyncMultiplayer);
                        // In-range entities the player has not been told about get a spawn message
                        // carrying their full data.
                        var toSend = entities.Where(x => !player.KnownEntities.Contains(x.UUID));

                        foreach (EntityBase e in toSend)
                        {
                            Send(player.Socket, new SpawnEntityMessage()
                            {
                                EntityData = e.Serialize()
                            });
                        }

                        if (updates.Length > 0)
                        {
                            Send(player.Socket, new EntityUpdatesMessage()
                            {
                                Data = updates
                            });
                        }

                        // Known ids that are no longer in range get a despawn, and the known list
                        // is replaced by the current in-range ids. An entity that leaves and
                        // re-enters the square is therefore spawned again.
                        var idsToSend = entities.Select(x => x.UUID).ToList();
                        foreach (Guid id in player.KnownEntities)
                        {
                            if (!idsToSend.Contains(id))
                            {
                                Send(player.Socket, new DespawnEntityMessage()
                                {
                                    EntityId = id
                                });
                            }
                        }

                        player.KnownEntities = idsToSend;
                    }
                }
            }

            UpdatePlayerChunks();
            DedicatedServer.ChunkHelper.ChunkProvider.Tick();

            if (DateTime.Now.Ticks - _lastSave.Ticks > AUTOSAVE_TIMER)
            {
                DedicatedServer.ChunkHelper.SaveAllChunks();
                _lastSave = DateTime.Now;
            }
            _ticksSinceStatusCheck += 1;
            if (_ticksSinceStatusCheck > STATUS_CHECK_TICK_COUNT)
            {
                _ticksSinceStatusCheck = 0;
                CheckPlayerStatus();
            }
        }

        /// <summary>
        /// Uses the chunk sets ChunkHelper reports for the move from the last update position to
        /// the current one: Item1 holds chunks to load and Item2 chunks to drop.
        /// </summary>
        private void UpdatePlayerChunks()
        {
            lock (Players)
            {
                foreach (var connectedPlayer in Players.Values)
                {
                    var player = connectedPlayer;
                    lock (player.LoadedChunks)
                    {
                        var result = DedicatedServer.ChunkHelper.GetChunksToLoad(player.LastUpdatePosition, player.CurrentPos );
                        // Only chunks the player actually holds are dropped. The server-side chunk
                        // is queued for unload only when no other player still has it in
                        // LoadedChunks.
                        foreach (var chunkToRemove in result.Item2.Where(x => player.LoadedChunks.Contains(x)))
                        {
                            var unloadMessage = new DropChunkMessage(chunkToRemove.Pos.x, chunkToRemove.Pos.y).Serialize();
                            Send(player.Socket, unloadMessage);
                            player.LoadedChunks.Remove(chunkToRemove);

                            if (!Players.Values.Any(x => x.LoadedChunks.Contains(chunkToRemove)))
                            {
                                DedicatedServer.ChunkHelper.QueueUnload(chunkToRemove);
                            }
                        }
                        
                        // Chunks not yet sent are loaded or built, sent uncompressed, recorded in
                        // LoadedChunks and passed to DontUnload. LoadedChunks is what the drop
                        // filter above and other players' unload checks consult.
                        foreach (var pos in result.Item1.Where(x => !player.LoadedChunks.Contains(x)))
                        {
                            byte[] chunkBytes = NBTHelper.Serialize(
                                DedicatedServer.ChunkHelper.GetOrCreateChunk(pos).SaveToCompound(new NBTCompound()),
                                NBTCompressionType.none);
                            var msg = new LoadChunkMessage(pos.Pos.x, pos.Pos.y, chunkBytes)
                                .Serialize();
                            Send(player.Socket, msg);
                            player.LoadedChunks.Add(pos);
                            DedicatedServer.ChunkHelper.DontUnload(pos);
                            
                        }

                        // The last position advances only when something changed, so moves that
                        // change no chunks keep being compared against the older position.
                        if (result.Item1.Any() || result.Item2.Any())
                        {
                            player.UpdateLastPosition();
                        }
                    }
                }
            }
        }


        /// <summary>
        /// For every other player, decides whether that player should see the sender. It compares
        /// the sender's reported position with each viewer's CurrentPos.
        /// </summary>
        private void UpdateKnowsAbout(PlayerStateMessage msg, Guid sendingPlayer)
        {
            lock (Players)
            {
                foreach (var player in Players.Values)
                {
                    if (player.PlayerId != sendingPlayer)
                    {
                        if (player.KnowsAbout.Contains(sendingPlayer))
                        {
                            if (Math.Abs((msg.PlayerState.Position - player.CurrentPos.Vector2).magnitude) >
                                DROP_DISTANCE)
                            {
                                // Going past the 40-unit range marks the sender inactive on that
                                // viewer's client and removes it from the viewer's KnowsAbout.
                                Send(player.Socket, new SetPlayerActiveMessage()
                                {
                                    PlayerId = sendingPlayer,
                                    Active = false
                                });
                                player.KnowsAbout.Remove(sendingPlayer);
                            }
                        }
                        else
                        {
                            // Example: at 25 units an unknown sender becomes active, at 35 units
                            // nothing changes, and at 45 units a known sender is dropped.
                            if (Math.Abs((msg.PlayerState.Position - player.CurrentPos.Vector2).magnitude) < ADD_DISTANCE)
                            {
                                // A sender without a game-side entity yet is not added, and is
                                // checked again on its next state update.
                                if (Game.Instance.OtherPlayers.ContainsKey(sendingPlayer))
                                {
                                    Send(player.Socket, new SetPlayerActiveMessage()
                                    {
                                        PlayerId = sendingPlayer,
                                        Active = true
                                    });

                                    // On becoming visible, the viewer gets the sender's 4
                                    // equipment slots (container 2) and first 10 inventory slots
                                    // (container 1), each as uncompressed item NBT.
                                    for (byte i = 0; i < 4; ++i)
                                    {
                                        Send(player.Socket, new UpdateSlotMessage()
                                        {
                                            EntityId = sendingPlayer,
                                            ContainerId = 2,
                                            Index = i,
                                            Slot = NBTHelper.Serialize(Game.Instance.OtherPlayers[sendingPlayer].InventoryComponent
                                                .EquipInventory[i].ToNBT(), NBTCompressionType.none)
                                        });
                                    }

                                    for (byte i = 0; i < 10; ++i)
                                    {
                                        Send(player.Socket, new UpdateSlotMessage()
                                        {
                                            EntityId = sendingPlayer,
                                            ContainerId = 1,
                                            Index = i,
                                            Slot = NBTHelper.Serialize(Game.Instance.OtherPlayers[sendingPlayer].InventoryComponent
                                                .Inventory[i].ToNBT(), NBTCompressionType.none)
                                        });
                                    }

                                    player.KnowsAbout.Add(sendingPlayer);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the socket receive thread for each complete packet, and packetBytes includes the
        /// 4-byte header. Work that touches the world is queued for Tick, while relays and replies
        /// happen here.
        /// </summary>
        private void HandleMessage(MessageHeader header, ConnectedPlayer sendingPlayer, byte[] packetBytes)
        {
            switch (header)
            {
                case MessageHeader.UpdateState:
                {
                    // A connection enters Players with its first state after login. Before login
                    // PlayerId is null, so the .Value reads below throw, and ReadCallback logs the
                    // exception and goes on.
                    if (sendingPlayer.PlayerId != null && !Players.ContainsKey((Guid) sendingPlayer.PlayerId))
                    {
                        if (Players.TryAdd((Guid) sendingPlayer.PlayerId, sendingPlayer))
                        {
                            playersToinit.Enqueue((Guid) sendingPlayer.PlayerId);
                        }
                    }

                    PlayerStateMessage state = PlayerStateMessage.Deserialize(packetBytes);
                    UpdateKnowsAbout(state, sendingPlayer.PlayerId.Value);
                    lock (Players)
                    {
                        foreach (var player in Players.Values)
                        {
                            if (player.PlayerId != sendingPlayer.PlayerId
                                && player.KnowsAbout.Contains((Guid) sendingPlayer.PlayerId))
                            {
                                // The raw packet is relayed to viewers who know the sender after
                                // UpdateKnowsAbout has just added or removed them.
                                Send(player.Socket, packetBytes);
                            }
                        }
                    }

                    // Stored for the next Tick, which applies it to the game-side entity.
                    sendingPlayer.LastKnownState = state.PlayerState;
                    break;
                }
                case MessageHeader.UpdateBlock:
                {
                    UpdateBlockMessage update = UpdateBlockMessage.Deserialize(packetBytes);
                    // The chunk is looked up so the update is relayed only to other players that
                    // have that chunk loaded. The world change itself happens later, in
                    // ProcessMessages.
                    Chunk chunk = Game.Instance.Planet.Zone.World.GetChunkFromBlockPos(update.BlockPos);
                    messageQueue.Enqueue(update);
                    lock (Players)
                    {
                        foreach (var player in Players.Values)
                        {
                            if (player.PlayerId != sendingPlayer.PlayerId && player.LoadedChunks.Contains(chunk.Pos))
                            {
                                Send(player.Socket, update);
                            }
                        }
                    }

                    break;
                }
                case MessageHeader.DespawnEntity:
                {
                    ForwardToAll(packetBytes, sendingPlayer.PlayerId.Value);
                    break;
                }
                case MessageHeader.PlayerUse:
                {
                    var usage = PlayerUseMessage.Deserialize(packetBytes);
                    // The sender is stamped on the message so ProcessMessages can pass that
                    // player's entity to the block's OnUse.
                    usage.SendingPlayer = sendingPlayer.PlayerId.Value;
                    messageQueue.Enqueue(usage);
                    ForwardToAll(packetBytes, sendingPlayer.PlayerId.Value);
                    break;
                }
                case MessageHeader.SetUsername:
                {
                    var usernameMsg = UpdateUsernameMessage.Deserialize(packetBytes);
                    // A client can rename only itself; a message naming any other id is ignored.
                    if (usernameMsg.UserId == sendingPlayer.PlayerId)
                    {
                        messageQueue.Enqueue(usernameMsg);
                        sendingPlayer.UserName = usernameMsg.UserName;
                        ConnectedPlayer conPlayer;
                        if (Players.TryGetValue(sendingPlayer.PlayerId.Value, out conPlayer))
                        {
                            conPlayer.UserName = usernameMsg.UserName;
                            ForwardToAll(packetBytes, sendingPlayer.PlayerId.Value);
                        }
                    }

                    break;
                }
                case MessageHeader.GetUsername:
                {
                    var msg = GetUsernameMessage.Deserialize(packetBytes);
                    ConnectedPlayer conPlayer;
                    // Only ids in Players get an answer, and a player with no name yet is sent an
                    // empty string.
                    if (Players.TryGetValue(msg.PlayerId, out conPlayer))
                    {
                        Send(sendingPlayer.Socket, new UpdateUsernameMessage()
                        {
                            UserId = msg.PlayerId,
                            UserName = conPlayer.UserName ?? ""
                        });
                    }

                    break;
                }
                case MessageHeader.Login:
                    {
                        var msg = LoginMessage.Deserialize(packetBytes);

                        // A banned token's connection is closed without any reply, and the handler
                        // returns at once.
                        if(commandProcessor.IsBanned(msg.PlayerToken))
                        {
                            sendingPlayer.Socket.Shutdown(SocketShutdown.Both);
                            sendingPlayer.Socket.Close(0);
                            return;
                        }
                        // The login token becomes the player's id: the key in Players and the name
                        // under which its state is saved. The client then gets a success message
                        // with that id, the level's NBT and the current world tick.
                        sendingPlayer.PlayerId = msg.PlayerToken;
                        Send(sendingPlayer.Socket, new LoginSuccessMessage(sendingPlayer.PlayerId.Value).Serialize());
                        Send(sendingPlayer.Socket, new LevelMessage()
                        {
                            File = NBTHelper.Serialize(Game.Instance.LevelData.CompoundTag, NBTCompressionType.none)
                        }.Serialize());
                        Send(sendingPlayer.Socket, new WorldMessage()
                        {
                            CurrentTick = Game.Instance.Ticks
                        }.Serialize());
                        break;
                    }
                case MessageHeader.PlaySound:
                {
                    // Sounds reach only the players that currently know about the sender.
                    ForwardToAllKnowsAbout(packetBytes, sendingPlayer);
                    break;
                }
                case MessageHeader.PlayerInteract:
                {
                    var msg = PlayerInteractMessage.Deserialize(packetBytes);
                    messageQueue.Enqueue(msg);
                    break;
                }
                case MessageHeader.UpdateSlot:
                {
                    var message = UpdateSlotMessage.Deserialize(packetBytes);
                    messageQueue.Enqueue(message);
                    ForwardToAll(packetBytes, sendingPlayer.PlayerId.Value);
                    break;
                }
                case MessageHeader.ChunkFile:
                {
                    var msg = LoadChunkMessage.Deserialize(packetBytes);
                    // The request is answered in ProcessMessages, and the sender is recorded so
                    // the reply goes back to this player.
                    msg.SendingPlayer = sendingPlayer.PlayerId.Value;
                    messageQueue.Enqueue(msg);
                    break;
                }
                case MessageHeader.Chat:
                {
                    var msg = ChatMessage.Deserialize(packetBytes);
                    msg.SendingPlayer = sendingPlayer.PlayerId.Value;
                    messageQueue.Enqueue(msg);
                    break;
                }
                default:
                    Debug.LogWarning("Got Garbage");
                    break;
            }
        }

        /// <summary>
        /// Each accepted connection gets its own ConnectedPlayer, which travels as the receive
        /// callback's state. It is not in Players until its first state update.
        /// </summary>
        public void AcceptCallback(IAsyncResult ar)
        {
            Socket listener = (Socket) ar.AsyncState;
            Socket handler;
            try
            {
                handler = listener.EndAccept(ar);
            }
            catch (Exception e)
            {
                // Stop closed the listener, which ends the pending accept; an exception escaping here ends the process.
                Debug.Log(e.Message);
                return;
            }
            ConnectedPlayer player = new ConnectedPlayer()
            {
                Socket = handler
            };
            // Create the state object.
            handler.BeginReceive(player.SocketBuffer, 0, ConnectedPlayer.BufferSize, 0,
                new AsyncCallback(ReadCallback), player);
            //Listen for more connections again...
            _serverSocket.BeginAccept(new AsyncCallback(AcceptCallback), _serverSocket);
            Debug.Log("Client Joined");
        }

        /// <summary>
        /// Rebuilds packets from the TCP stream. Each packet is a 16-bit header and a 16-bit
        /// payload length followed by the payload. Bytes left from the last read sit in
        /// WorkingBuffer and are put in front of the new ones.
        /// </summary>
        private void ReadCallback(IAsyncResult ar)
        {
            ConnectedPlayer conPlayer = (ConnectedPlayer) ar.AsyncState;

            try
            {
                int bytesRead = conPlayer.Socket.EndReceive(ar);
                // Zero bytes means the client closed the connection: stop reading, and CheckPlayerStatus drops the
                // player after the timeout.
                if (bytesRead == 0)
                {
                    conPlayer.Socket.Close();
                    return;
                }
                if (bytesRead > 0)
                {
                    conPlayer.lastHeardFrom = DateTime.Now.Ticks;

                    lock (conPlayer.SocketBuffer)
                    {
                        byte[] totalBufferData = new byte[conPlayer.WorkingBuffer.Length + bytesRead];

                        Buffer.BlockCopy(
                            conPlayer.WorkingBuffer, 0, totalBufferData, 0, conPlayer.WorkingBuffer.Length);

                        Buffer.BlockCopy(
                            conPlayer.SocketBuffer, 0, totalBufferData, conPlayer.WorkingBuffer.Length, bytesRead);

                        conPlayer.WorkingBuffer = new byte[0];

                        int bufferIndex = 0;
                        //if we didnt get a whole packet, wait until we have.
                        while (bufferIndex < totalBufferData.Length)
                        {
                            // Fewer than 4 bytes cannot hold the header and the length yet, so
                            // they wait in WorkingBuffer for the next read.
                            if (totalBufferData.Length - bufferIndex < 4)
                            {
                                conPlayer.WorkingBuffer = new byte[totalBufferData.Length - bufferIndex];
                                Buffer.BlockCopy(
                                    totalBufferData, bufferIndex,
                                    conPlayer.WorkingBuffer, 0, conPlayer.WorkingBuffer.Length);
                                break;
                            }

                            // Both fields are 16-bit values read in the machine's byte order. The
                            // length counts only the payload, so one packet is at most 65,535 + 4
                            // bytes.
                            MessageHeader header = (MessageHeader)BitConverter.ToUInt16(totalBufferData, bufferIndex);
                            ushort messageLength = BitConverter.ToUInt16(totalBufferData, bufferIndex + 2);
                            //we need 4 bytes of information (two header, two size)  +  the length we just read in.
                            int packetLength = messageLength + 4;
                            // Example: 10 bytes arrive and the first length field is 3, so a
                            // 7-byte packet is handled and bufferIndex moves to 7. The last 3
                            // bytes are under 4 and wait in WorkingBuffer.
                            int sizeLeft = totalBufferData.Length - bufferIndex;
                            //Do we have enough messages for this packet?
                            if (packetLength <= sizeLeft)
                            {
                                byte[] packetBytes = new byte[packetLength];
                                Buffer.BlockCopy(totalBufferData, bufferIndex, packetBytes, 0, packetLength);

                                bufferIndex += messageLength + 4;

                                // An exception from one packet is logged, and the loop goes on
                                // with the next packet in the buffer.
                                try
                                {
                                    HandleMessage(header, conPlayer, packetBytes);
                                }
                                catch (Exception e)
                                {
                                    Debug.LogWarning(e.Message);
                                    Debug.LogWarning(e.StackTrace);
                                }
                            }
                            else
                            {
                                // A partial packet is kept whole, header included, so the next
                                // read can complete it.
                                conPlayer.WorkingBuffer = new byte[sizeLeft];
                                Buffer.BlockCopy(
                                    totalBufferData, bufferIndex, 
                                    conPlayer.WorkingBuffer, 0, sizeLeft);
                                break;
                            }
                        }
                    }
                }

                // Each receive gets a fresh buffer before the next read is armed.
                conPlayer.SocketBuffer = new byte[ConnectedPlayer.BufferSize];
                conPlayer.Socket.BeginReceive(conPlayer.SocketBuffer, 0,
                    ConnectedPlayer.BufferSize, 0,
                    new AsyncCallback(ReadCallback), conPlayer);
            }
            catch (SocketException e)
            {
                // After clearing, this player no longer counts as holding any chunk in other
                // players' unload checks. If the same object is updated again, every chunk is sent
                // afresh. The player stays in Players until CheckPlayerStatus times it out.
                conPlayer.LoadedChunks.Clear();
                conPlayer.LastUpdatePosition = new BlockPos(0, -99999, 0);
                // No Shutdown here: the socket may already be closed (kick, ban, timeout), and Shutdown would throw.
                conPlayer.Socket.Close(0);
                Debug.LogWarning(e.Message);
            }
            catch (Exception e)
            {
                Debug.LogWarning(e.Message);
                Debug.LogWarning(e.StackTrace);
                conPlayer.SocketBuffer = new byte[ConnectedPlayer.BufferSize];
                // A socket closed meanwhile (a ban at login, a kick) is not read again.
                if (conPlayer.Socket.Connected)
                    conPlayer.Socket.BeginReceive(conPlayer.SocketBuffer, 0,
                        ConnectedPlayer.BufferSize, 0,
                        new AsyncCallback(ReadCallback), conPlayer);
            }
        }

        /// <summary>
        /// Relays bytes to the other players whose KnowsAbout contains the sender, that is, those
        /// UpdateKnowsAbout has put in range.
        /// </summary>
        private void ForwardToAllKnowsAbout(byte[] packetBytes, ConnectedPlayer sendingPlayer)
        {
            lock (Players)
            {
                foreach (var player in Players.Values)
                {
                    if (player.PlayerId != sendingPlayer.PlayerId && player.KnowsAbout.Contains(sendingPlayer.PlayerId.Value))
                    {
                        Send(player.Socket, packetBytes);
                    }
                }
            }
        }


        /// <summary>
        /// Sends the bytes unchanged to every player in Players except the one with playerId.
        /// </summary>
        private void ForwardToAll(byte[] packetBytes, Guid playerId)
        {
            lock (Players)
            {
                foreach (var player in Players.Values)
                {
                    if (player.PlayerId != playerId)
                    {
                        Send(player.Socket, packetBytes);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when the id is not in Players.
        /// </summary>
        public void SendToPlayer(BaseMessage msg, Guid playerId)
        {
            ConnectedPlayer cplayer;
            if (Players.TryGetValue(playerId, out cplayer))
            {
                Send(cplayer.Socket, msg);
            }
        }
        /// <summary>
        /// Unlike ForwardToAll, this includes every player in Players.
        /// </summary>
        public void SendToAll(BaseMessage msg)
        {
            lock (Players)
            {
                foreach (var player in Players.Values)
                {
                    Send(player.Socket, msg);
                }
            }
        }

        private void Send(Socket handler, BaseMessage msg)
        {
            Send(handler, msg.Serialize());
        }

        private void SendToAll(byte[] data)
        {
            lock (Players)
            {
                foreach (var player in Players.Values)
                {
                    Send(player.Socket, data);
                }
            }
        }
        
        /// <summary>
        /// A socket that is not connected is skipped without error. Otherwise the send starts
        /// asynchronously and completes in SendCallback.
        /// </summary>
        private void Send(Socket handler, byte[] data)
        {
            if (handler.Connected)
            {
                // Begin sending the data to the remote device.
                handler.BeginSend(data, 0, data.Length, 0, new AsyncCallback(SendCallback), handler);
            }
        }

        /// <summary>
        /// Ends the send; any failure, such as a socket closed mid-send, is only logged.
        /// </summary>
        private void SendCallback(IAsyncResult ar)
        {
            try
            {
                // Retrieve the socket from the state object.
                Socket handler = (Socket) ar.AsyncState;
                handler.EndSend(ar);
            }
            catch (Exception e)
            {
                Debug.LogWarning(e.ToString());
            }
        }
    }
}
