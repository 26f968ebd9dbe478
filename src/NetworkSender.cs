using System.IO;
using System.Net.Sockets;

/// <summary>
/// Writes to the game's server over TCP, one line per message.
/// </summary>
public static class NetworkSender
{
    private static StreamWriter m_Writer;

    /// <summary>
    /// Opens the connection and gives the reader of the server's lines.
    /// </summary>
    public static StreamReader Connect(string host, int port)
    {
        NetworkStream _stream = new TcpClient(host, port).GetStream();
        m_Writer = new StreamWriter(_stream);
        m_Writer.AutoFlush = true;
        m_Writer.NewLine = "\n";
        return new StreamReader(_stream);
    }

    public static void SendMsg(string json, bool _bool)
    {
        m_Writer.WriteLine(json);
    }
}
