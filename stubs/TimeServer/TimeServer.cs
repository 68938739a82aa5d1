// Stand-in for the time server that MainMenuController asks (not to be had here): it listens on
// 127.0.0.1 at the port given and answers any GET, a proxied one too (absolute URL in the request
// line), with the current local time as yyyy-MM-dd HH:mm:ss. The game reaches it through the
// setting http_proxy=http://127.0.0.1:PORT.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public static class TimeServer
{
    static void Main(string[] args)
    {
        TcpListener listener = Start(int.Parse(args[0]));
        Console.WriteLine("time server on " + listener.LocalEndpoint);
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Starts answering on a port of this machine (0 picks a free one) and returns the listener.</summary>
    public static TcpListener Start(int port)
    {
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Answer(client));
            }
        });
        return listener;
    }

    static void Answer(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            string requestLine = reader.ReadLine() ?? "";
            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
            bool get = requestLine.StartsWith("GET ");
            string body = get ? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") : "";
            string status = get ? "200 OK" : "405 Method Not Allowed";
            byte[] answer = Encoding.ASCII.GetBytes($"HTTP/1.1 {status}\r\nContent-Type: text/plain\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n{body}");
            stream.Write(answer, 0, answer.Length);
        }
    }
}
