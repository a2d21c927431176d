using System.Net.Sockets;

/// <summary>
/// Stateful Socket for buffered reads.
/// </summary>
public class ConnectionState
{
    /// <summary>
    /// Socket that we listen on.
    /// </summary>
    public Socket Socket;
	
    /// <summary>
    /// How many bytes we expect to read on the socket per recieved message.
    /// </summary>
    public const int BufferSize = 2048;
	
    /// <summary>
    /// Buffer to put any read data onto.
    /// Meaning, every call to <c>Socket.BeginRecieve</c> should have <c>SocketBuffer</c> and <c>BufferSize</c>
    /// as the first two arguments.
    /// </summary>
    public byte[] SocketBuffer = new byte[BufferSize];
	
    /// <summary>
    /// The current working buffer to append too.
    /// </summary>
    public byte[] WorkingBuffer = new byte[0];
}
