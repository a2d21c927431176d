/*
 * Connects to a game server over TCP, splits the incoming byte stream into framed messages and
 * applies them to the game. Reads run on socket callback threads. There HandleMessage decodes each
 * packet, stores the login, level and world-info replies at once and signals wait handles, and
 * queues most other messages. Tick applies the queued messages to Game.Instance on the caller's
 * thread. A caller starts with ConnectAndLogin and then blocks on WaitForLogin, WaitForLevelData
 * and WaitForChunks, each with a timeout. Messages that cannot be applied yet go to a retry queue
 * that Tick moves back for its next call.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Network.Messages;
using Assets.Scripts.Network.Server;

public class MultiplayerClient
{
    private Random ran = new Random();
    /// <summary>
    /// Filled on receive threads by HandleMessage and drained by Tick, so it has to be a concurrent
    /// queue.
    /// </summary>
    private ConcurrentQueue<BaseMessage> messageQueue = new ConcurrentQueue<BaseMessage>();
    /// <summary>
    /// Holds UpdateSlot messages whose container update failed, until Tick moves them back into
    /// messageQueue.
    /// </summary>
    private ConcurrentQueue<BaseMessage> retryQueue = new ConcurrentQueue<BaseMessage>();
    /// <summary>
    /// Stays empty until a Login reply arrives; WaitForLogin treats an empty id as a failed login.
    /// </summary>
    public Guid PlayerId = Guid.Empty;
    public string UserName = string.Empty;

    private Socket client;
    /// <summary>
    /// Created once the connect completes; it carries the socket, the read buffer and the unparsed
    /// leftover bytes from one read callback to the next.
    /// </summary>
    public ConnectionState playerConnection;
    /// <summary>
    /// Set by Tick when it applies an InitPlayer message.
    /// </summary>
    public bool PlayerInitialized { get; private set; } = false;
    /// <summary>
    /// Timeouts in milliseconds for WaitOne: 10 seconds for login and chunks, 3 seconds for level
    /// data.
    /// </summary>
    private const int LOGIN_TIMEOUT = 10000;
    private const int SERVER_DATA_TIMEOUT = 3000;
    /// <summary>
    /// 81 chunk messages, a 9 by 9 area, must be waiting in the queue together before WaitForChunks
    /// is released.
    /// </summary>
    private const int INITIAL_CHUNK_COUNT = 1 * 9 * 9;

    /// <summary>
    /// Each client instance has its own events, so a later connection in the same process waits
    /// afresh.
    /// </summary>
    ManualResetEvent gotLogin = new ManualResetEvent(false);
    /// <summary>
    /// Set by HandleMessage on a receive thread when the matching reply arrives; the wait methods
    /// block on them.
    /// </summary>
    ManualResetEvent gotLevelData = new ManualResetEvent(false);
    ManualResetEvent gotWorldInfo = new ManualResetEvent(false);
    ManualResetEvent gotChunks = new ManualResetEvent(false);

    /// <summary>
    /// Only ever added to, so a position that was requested once is never requested again by this
    /// client.
    /// </summary>
    List<ChunkPos> requestedChunks = new List<ChunkPos>();

    /// <summary>
    /// Raw level file bytes from the LevelData reply; null until that reply arrives.
    /// </summary>
    public byte[] levelData { get; set; }
    public long StartTick { get; private set; }
    /// <summary>
    /// False when no socket has been created yet.
    /// </summary>
    public bool IsConnected { get => client?.Connected ?? false; }

    /// <summary>
    /// Starts an asynchronous connect and returns at once, and the login continues in
    /// ConnectCallback. A malformed address makes IPAddress.Parse throw, which is logged.
    /// </summary>
    public void ConnectAndLogin(string ip, int port)
    {
        try
        {
            IPAddress ipAddress = IPAddress.Parse(ip);
            IPEndPoint remoteEP = new IPEndPoint(ipAddress, port);

            // Create the TCP/IP socket.  
            client = new Socket(ipAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp) { NoDelay = true };

            // Connect to the remote endpoint.  
            client.BeginConnect(remoteEP, new AsyncCallback(ConnectCallback), client);
        }
        catch (Exception ex)
        {
            Debug.Log(ex.ToString());
            client?.Close();
            client?.Dispose();
        }
    }

    public void Disconnect()
    {
        if (client != null)
        {
            client.Shutdown(SocketShutdown.Both);
            // Passing false means the socket cannot be reused for another connection.
            client.Disconnect(false);
            client.Close();
        }
    }

    /// <summary>
    /// Drops the message without notice when there is no connected socket, for example before the
    /// connect has completed.
    /// </summary>
    public void SendMessage(BaseMessage message)
    {
        if (client != null && client.Connected)
        {
            Send(client, message.Serialize());
        }
    }

    /// <summary>
    /// Runs on a callback thread when the connect finishes. If the connect failed, EndConnect
    /// throws, the error is only logged and no read is started.
    /// </summary>
    private void ConnectCallback(IAsyncResult ar)
    {
        try
        {
            // Retrieve the socket from the state object.  
            Socket client = (Socket)ar.AsyncState;

            // Complete the connection.  
            client.EndConnect(ar);

            var loginMessage = new LoginMessage();
            // Falls back to a new token when Authentication has no player id, so clients started
            // without the menu do not share one id.
            loginMessage.PlayerToken = Authentication.PlayerId ?? Guid.NewGuid();

            // The login is sent before the first read is posted; any reply waits in the socket
            // until BeginReceive starts reading.
            SendMessage(loginMessage);
            playerConnection = new ConnectionState() { Socket = client };
            Debug.Log("Socket connected to " + client.RemoteEndPoint.ToString());

            // Starts the read loop; ReceiveCallback posts the next read after each one.
            client.BeginReceive(playerConnection.SocketBuffer, 0, ConnectionState.BufferSize, 0, new AsyncCallback(ReceiveCallback), playerConnection);
        }
        catch (Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }

    /// <summary>
    /// Sends a player state at 0,0 and waits up to 10 s for the initial chunks, then applies
    /// whatever is queued through Tick. The wait result is not checked, so it also returns when
    /// fewer chunks came.
    /// </summary>
    internal void WaitForChunks()
    {
        SendMessage(new PlayerStateMessage(PlayerId, new MultiplayerState() {XPosition = 0, YPosition = 0}));
        gotChunks.WaitOne(LOGIN_TIMEOUT);
        Tick();
    }

    public void Shutdown()
    {
        if (IsConnected)
        {
            client.Shutdown(System.Net.Sockets.SocketShutdown.Both);
            client.Close();
        }
    }

    /// <summary>
    /// The check and the add happen under one lock, so two concurrent requests for the same
    /// position send only one message; the send itself happens outside the lock.
    /// </summary>
    public void RequestChunk(ChunkPos pos)
    {
        lock (requestedChunks)
        {
            if (requestedChunks.Contains(pos))
                return;

            requestedChunks.Add(pos);
        }

        Debug.Log($"Requesting {pos.X} {pos.Y}");

        SendMessage(new LoadChunkMessage() {XPosition = pos.X, YPosition = pos.Y, ChunkFile = new Byte[0] });
    }

    /// <summary>
    /// Applies one queued message to the game; Tick calls it on its own thread, outside the receive
    /// callbacks.
    /// </summary>
    void ProcessMessage(BaseMessage msg)
    {
        switch (msg.Header)
        {
            case MessageHeader.UpdateState:
                var cm = (PlayerStateMessage)msg;
                // The first state from an unknown player creates that network player at the
                // reported position and asks for its name; the state is then applied in both
                // cases.
                if (!Game.Instance.OtherPlayers.ContainsKey(cm.PlayerId))
                {
                    Game.Instance.InitNetworkPlayer(cm.PlayerId, cm.PlayerState.Position);
                    SendMessage(new GetUsernameMessage() { PlayerId = cm.PlayerId });
                }
                Game.Instance.OtherPlayers[cm.PlayerId].UpdateState(cm.PlayerState);
                break;

            case MessageHeader.ChunkFile:
                var lcm = (LoadChunkMessage)msg;

                var nbt = lcm.ChunkNBT;
                // The chunk is built from the message's NBT data and added to the world's chunk
                // provider.
                Game.Instance.World.ChunkProvider.AddChunk(lcm.ChunkPos, new Chunk(Game.Instance.World, nbt));
                break;

            case MessageHeader.UpdateBlock:
                var uposm = (UpdateBlockMessage)msg;
                
                BlockState state = BlockState.FromInt(uposm.NewBlockData);

                Game.Instance.World.SetBlockState(uposm.BlockPos, state, SetMode.FromServer);

                break;
            case MessageHeader.PlayerDisconnected:
                var dcm = (DisconnectMessage)msg;
                Game.Instance.MultiplayerLeave(dcm.PlayerId);
                break;
            case MessageHeader.DespawnEntity:
                var despawnm = (DespawnEntityMessage)msg;
                Game.Instance.World.KillEntity(despawnm.EntityId);
                break;
            case MessageHeader.PlayerUse:
                var usem = (PlayerUseMessage)msg;
                var bs = Game.Instance.World.GetBlockState(usem.BlockPos);
                // Runs the block's use action locally, with the block position's vector as the hit
                // point and the local player as the user.
                bs.Block.OnUse(Game.Instance.World, usem.BlockPos, bs, usem.BlockPos.Vector2, Game.Instance.Player);
                break;
            case MessageHeader.Chat:
                var chm = (ChatMessage)msg;
                var username = string.Empty;
                // An empty sender id stands for the server; a sender missing from OtherPlayers is
                // shown as Unknown.
                if (chm.SendingPlayer == Guid.Empty)
                    username = "Server";
                else if (Game.Instance.OtherPlayers.ContainsKey(chm.SendingPlayer))
                    username = Game.Instance.OtherPlayers[chm.SendingPlayer].UserName;
                else
                    username = "Unknown";
                Game.Instance.Chat.SendMessageToChat(username, chm.Message);
                break;
            case MessageHeader.SetUsername:
                var sum = (UpdateUsernameMessage)msg;
                // A name for a player that is not yet known is dropped.
                if (Game.Instance.OtherPlayers.ContainsKey(sum.UserId))
                    Game.Instance.OtherPlayers[sum.UserId].UserName = sum.UserName;
                break;
            case MessageHeader.SetPlayerActive:
                var player = (SetPlayerActiveMessage)msg;
                Game.Instance.SetPlayerActive(player.PlayerId, player.Active);
                break;
            case MessageHeader.SpawnEntity:
                var spawnEnt = (SpawnEntityMessage)msg;
                Game.Instance.World.UpdateEntity(spawnEnt.EntityData);
                break;
            case MessageHeader.UpdateSlot:
                var um = (UpdateSlotMessage) msg;
                // An empty slot payload stands for an empty stack; otherwise the bytes are read as
                // NBT.
                ItemStack itemStack = um.Slot.Length is 0 ? Items.EMPTY : new ItemStack(NBTHelper.Read(um.Slot));
                // When the container update returns false, the message is queued for another try
                // on a later Tick.
                if (!Game.Instance.World.UpdateEntitiesContainer(um.EntityId, itemStack, um.Index, um.ContainerId))
                    RetryMessage(msg);
                break;
            case MessageHeader.UpdateAllEntities:
                PendingEntityUpdateStore.UpdateEntities(((EntityUpdatesMessage)msg).Data);
                break;
            case MessageHeader.InitPlayer:
                var initPlayerMsg = (InitPlayerMessage)msg;
                Game.Instance.Player.Read(initPlayerMsg.NBTData);
                PlayerInitialized = true;
                break;
            // HandleMessage never queues Login, LevelData, DropChunkFile or WorldInfo;
            // PlayerInteract is queued but ignored here.
            case MessageHeader.Login:
            case MessageHeader.LevelData:
            case MessageHeader.DropChunkFile:
            case MessageHeader.WorldInfo:
            case MessageHeader.PlayerInteract:
                break;

            default:
                Debug.LogWarning($"We got garbage in Tick() {msg.Header}");
                break;
        }
    }

    /// <summary>
    /// The attempt count is kept on the message itself. The 100th failed attempt drops the message
    /// without notice, so a message runs at most 100 times.
    /// </summary>
    void RetryMessage(BaseMessage msg)
    {
        msg.RetryCount++;
        if (msg.RetryCount < 100)
        {
            retryQueue.Enqueue(msg);
        }
    }

    public void Tick()
    {
        // Until the local player exists nothing is applied, and messages pile up in the queue.
        if (Game.Instance.Player == null)
            return;

        int counter = 0;
        // At most 100 messages are applied per call; the rest wait for the next Tick.
        while (!messageQueue.IsEmpty && counter < 100)
        {
            if (messageQueue.TryDequeue(out BaseMessage msg))
            {
                ProcessMessage(msg);
                counter++;
            }
        }

        // Retries go back only after the loop, so a failing message is tried once per Tick and
        // ends up behind the messages that came in meanwhile.
        while (!retryQueue.IsEmpty)
        {
            
            if (retryQueue.TryDequeue(out BaseMessage msg))
            {
                messageQueue.Enqueue(msg);
            }
        }
    }

    /// <summary>
    /// Rebuilds framed messages from the stream. Each frame is a 2-byte header, then a 2-byte
    /// payload length, both read with BitConverter in machine byte order, and then the payload. The
    /// bytes of an unfinished frame are kept in WorkingBuffer and placed before the next read's
    /// data.
    /// </summary>
    private void ReceiveCallback(IAsyncResult ar)
    {
        // Read data
        ConnectionState state = (ConnectionState)ar.AsyncState;

        try
        {
            int bytesRead = state.Socket.EndReceive(ar);
            // Zero bytes means the server closed the connection; closing here ends the reads.
            if (bytesRead == 0)
            {
                state.Socket.Close();
                return;
            }

            lock (state.SocketBuffer)
            {
                if (bytesRead > 0)
                {
                    // For example, 3 leftover bytes and a 10-byte read give a 13-byte buffer that
                    // is parsed from position 0.
                    byte[] buffer = new Byte[state.WorkingBuffer.Length + bytesRead];

                    Buffer.BlockCopy(state.WorkingBuffer, 0, buffer, 0, state.WorkingBuffer.Length);
                    Buffer.BlockCopy(state.SocketBuffer, 0, buffer, state.WorkingBuffer.Length, bytesRead);

                    state.WorkingBuffer = new byte[0];

                    int pos = 0;

                    while (pos < buffer.Length)
                    {
                        // Fewer than 4 bytes cannot hold the header and the length, so they are
                        // kept until more data comes.
                        if (buffer.Length - pos < 4)
                        {
                            state.WorkingBuffer = new byte[buffer.Length - pos];
                            Buffer.BlockCopy(buffer, pos, state.WorkingBuffer, 0, buffer.Length - pos);
                            break;
                        }

                        MessageHeader header = (MessageHeader) BitConverter.ToUInt16(buffer, pos);
                        int length = BitConverter.ToUInt16(buffer, pos + 2);
                        // The length field counts only the payload, so 4 is added: a field of 10
                        // makes a 14-byte packet, and the largest packet is 65539 bytes.
                        length += 4;

                        byte[] packetBytes;

                        int bytesLeft = buffer.Length - pos;

                        if (length <= bytesLeft)
                        {
                            packetBytes = new byte[length];
                            // The copy includes the header and the length, so each Deserialize
                            // gets the whole frame.
                            Buffer.BlockCopy(buffer, pos, packetBytes, 0, length);
                            pos += length;

                            // A packet that fails to decode is logged, and parsing goes on with
                            // the next frame.
                            try
                            {
                                HandleMessage(header, packetBytes);
                            }
                            catch (Exception ex)
                            {
                                Debug.LogWarning(ex.ToString());
                            }
                        }
                        else
                        {
                            // A frame that is longer than the bytes at hand is kept whole in
                            // WorkingBuffer for the next read.
                            state.WorkingBuffer = new byte[bytesLeft];
                            Buffer.BlockCopy(buffer, pos, state.WorkingBuffer, 0, bytesLeft);
                            break;
                        }
                    }
                }

                // Each read gets a fresh array, so the next read does not write into the array
                // that was just parsed.
                state.SocketBuffer = new byte[ConnectionState.BufferSize];
            }
        }
        catch (SocketException e) when (e.SocketErrorCode != SocketError.OperationAborted)
        {
            // Any socket error ends the application, except the abort of this read when Shutdown
            // closes the socket.
            UnityEngine.Application.Quit();
        }
        catch (Exception ex)
        {
            // Other errors are logged and the read buffer is replaced; the finally block still
            // posts the next read.
            Debug.LogWarning(ex.ToString());
            Debug.LogWarning(ex.StackTrace);
            state.SocketBuffer = new byte[ConnectionState.BufferSize];
        }
        finally
        {
            if (state != null && state.Socket != null)
            {
                // Posts the next read whatever happened above, as long as the socket is still
                // connected; after a Close the loop ends.
                if (state.Socket.Connected)
                {
                    client.BeginReceive(state.SocketBuffer, 0, ConnectionState.BufferSize, 0, new AsyncCallback(ReceiveCallback), state);
                }
            }
        }

    }

    /// <summary>
    /// Runs on the receive thread and decodes the packet by its header. Login, level and world-info
    /// replies are stored at once and their wait handles set. DropChunkFile goes straight to the
    /// chunk provider, and the other known headers are queued for Tick.
    /// </summary>
    private void HandleMessage(MessageHeader header, byte[] packetBytes)
    {
        switch (header)
        {
            case MessageHeader.UpdateState:
                var um = PlayerStateMessage.Deserialize(packetBytes);

                messageQueue.Enqueue(um);
                break;
            case MessageHeader.Login:
                var lh = LoginSuccessMessage.Deserialize(packetBytes);
                // PlayerId is written before Set, so WaitForLogin sees it when it wakes.
                PlayerId = lh.PlayerId;
                gotLogin.Set();
                break;
            case MessageHeader.LevelData:
                var lm = LevelMessage.Deserialize(packetBytes);
                levelData = lm.File;
                gotLevelData.Set();
                break;
            case MessageHeader.WorldInfo:
                var wm = WorldMessage.Deserialize(packetBytes);
                StartTick = wm.CurrentTick;
                gotWorldInfo.Set();
                break;
            case MessageHeader.ChunkFile:
                var cm = LoadChunkMessage.Deserialize(packetBytes);
                messageQueue.Enqueue(cm);
                // Until the signal has fired, each chunk message counts the chunk messages waiting
                // in the queue. Chunks already drained by Tick are not counted, so 81 must be
                // waiting together.
                if (!gotChunks.WaitOne(0))
                {
                    if (messageQueue.Where(x => x is LoadChunkMessage).Count() >= INITIAL_CHUNK_COUNT)
                    {
                        gotChunks.Set();
                    }
                }
                break;
            case MessageHeader.DropChunkFile:
                var dcm = DropChunkMessage.Deserialize(packetBytes);
                // The unload is queued on the chunk provider straight from the receive thread, not
                // through Tick.
                Game.Instance.World.ChunkProvider.QueueUnload(new ChunkPos(dcm.XPosition, dcm.YPosition));
                break;
            case MessageHeader.UpdateBlock:
                var dm = UpdateBlockMessage.Deserialize(packetBytes);
                messageQueue.Enqueue(dm);
                break;
            case MessageHeader.PlayerDisconnected:
                var df = DisconnectMessage.Deserialize(packetBytes);
                messageQueue.Enqueue(df);
                break;
            case MessageHeader.SpawnEntity:
                var se = SpawnEntityMessage.Deserialize(packetBytes);
                messageQueue.Enqueue(se);
                break;
            case MessageHeader.PlayerUse:
                var pu = PlayerUseMessage.Deserialize(packetBytes);
                messageQueue.Enqueue(pu);
                break;
            case MessageHeader.SetPlayerActive:
                var ap = SetPlayerActiveMessage.Deserialize(packetBytes);
                messageQueue.Enqueue(ap);
                break;
            case MessageHeader.SetUsername:
                var sum = UpdateUsernameMessage.Deserialize(packetBytes);
                messageQueue.Enqueue(sum);
                break;
            case MessageHeader.PlayerInteract:
                var pi = PlayerInteractMessage.Deserialize(packetBytes);
                messageQueue.Enqueue(pi);
                break;
            case MessageHeader.DespawnEntity:
                var de = DespawnEntityMessage.Deserialize(packetBytes);
                messageQueue.Enqueue(de);
                break;
            case MessageHeader.UpdateSlot:
                var ss = UpdateSlotMessage.Deserialize(packetBytes);
                messageQueue.Enqueue(ss);
                break;
            case MessageHeader.UpdateAllEntities:
                var sa = EntityUpdatesMessage.Deserialize(packetBytes);
                messageQueue.Enqueue(sa);
                break;
            case MessageHeader.InitPlayer:
                var ds = InitPlayerMessage.Deserialize(packetBytes);
                messageQueue.Enqueue(ds);
                break;
            case MessageHeader.Chat:
                var cs = ChatMessage.Deserialize(packetBytes);
                messageQueue.Enqueue(cs);
                break;
            default:
                // Unknown headers log the header, the length and up to 257 payload bytes in hex,
                // followed by ".." once 257 have been written.
                var sb = new StringBuilder(50 + packetBytes.Length * 2);
    
                sb.Append("We got garbage! ")
                  .Append("hdr: ").Append(header)
                  .Append(" len: ").Append(packetBytes.Length)
                  .Append(" data: ");
    
                int count = 0;
    
                foreach (byte b in packetBytes)
                {
                    sb.AppendFormat("{0:x2}", b);
                    if (++count > 256)
                    {
                        sb.Append("..");
                        break;
                    }
                }
    
                Debug.LogWarning(sb);
                break;
        }
    }

    /// <summary>
    /// Returns before the data is sent; completion is handled in SendCallback.
    /// </summary>
    private void Send(Socket clientSocket, byte[] data)
    {
        // Begin sending the data to the remote device.  
        clientSocket.BeginSend(data, 0, data.Length, 0, new AsyncCallback(SendCallback), clientSocket);
    }

    /// <summary>
    /// A failed send is only logged, and the message is not sent again.
    /// </summary>
    private void SendCallback(IAsyncResult ar)
    {
        try
        {
            // Complete sending the data to the remote device.  
            Socket client = (Socket)ar.AsyncState;

            int bytesSent = client.EndSend(ar);
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.ToString());
        }
    }

    /// <summary>
    /// Returns true only if a Login reply set PlayerId by the end of the wait of up to 10 seconds.
    /// </summary>
    public bool WaitForLogin()
    {
        gotLogin.WaitOne(LOGIN_TIMEOUT);
        if (PlayerId.Equals(Guid.Empty))
            return false;
        return true;
    }

    /// <summary>
    /// Waits up to 3 seconds and returns null if no level bytes arrived.
    /// </summary>
    public LevelData WaitForLevelData()
    {
        gotLevelData.WaitOne(SERVER_DATA_TIMEOUT);
        if (levelData == null)
            return null;
        return new LevelData(levelData);
    }

    /// <summary>
    /// Sets the local name and the player's name, then sends it under this client's PlayerId, which
    /// is still empty before login.
    /// </summary>
    public void SetUsername(string name)
    {
        UserName = name;
        Game.Instance.Player.UserName = UserName;
        SendMessage(new UpdateUsernameMessage() { UserId = PlayerId, UserName = UserName });
    }
}
