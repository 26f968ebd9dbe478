// Stand-in for the game's server: listens on 127.0.0.1 at the port given, prints each line the
// client sends, sends each line of its standard input to the client, and closes the connection
// at the end of its input.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public static class Program
{
    public static void Main(string[] args)
    {
        TcpListener _listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        _listener.Start();
        Console.Error.WriteLine("server: listening on port " + args[0]);
        using (TcpClient _client = _listener.AcceptTcpClient())
        {
            NetworkStream _stream = _client.GetStream();
            Thread _printer = new Thread(() =>
            {
                try
                {
                    StreamReader _reader = new StreamReader(_stream);
                    string _line;
                    while ((_line = _reader.ReadLine()) != null)
                    {
                        Console.WriteLine("client: " + _line);
                    }
                }
                catch (IOException)
                {
                }
            });
            _printer.IsBackground = true;
            _printer.Start();
            StreamWriter _writer = new StreamWriter(_stream);
            _writer.AutoFlush = true;
            _writer.NewLine = "\n";
            string _input;
            while ((_input = Console.ReadLine()) != null)
            {
                _writer.WriteLine(_input);
            }
        }
        _listener.Stop();
    }
}
