// Stands in for the game's time server (calvaren.net/content/3DGeoQuiz/index.php): GET on that path
// answers the current local time as d/M/yyyy/H/m, the text GetTime splits on '/'; any other request 404.
// Usage: TimeServer [PORT] (default 8080). Listens on 127.0.0.1 until killed.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

static class Program
{
    const string TimePath = "/content/3DGeoQuiz/index.php";

    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 8080;
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("TimeServer listening on 127.0.0.1:" + port);
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            Task.Run(() => Serve(client));
        }
    }

    static void Serve(TcpClient client)
    {
        using (client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                string requestLine = reader.ReadLine() ?? "";
                string header;
                while (!string.IsNullOrEmpty(header = reader.ReadLine())) { }

                string[] parts = requestLine.Split(' ');
                string path = parts.Length > 1 ? parts[1].Split('?')[0] : "";
                Uri absolute;
                if (Uri.TryCreate(path, UriKind.Absolute, out absolute) && absolute.Scheme.StartsWith("http")) path = absolute.AbsolutePath;
                bool found = parts[0] == "GET" && path == TimePath;
                string body = found ? DateTime.Now.ToString("d/M/yyyy/H/m", CultureInfo.InvariantCulture) : "Not Found";
                byte[] bytes = Encoding.ASCII.GetBytes(body);
                string head = "HTTP/1.1 " + (found ? "200 OK" : "404 Not Found") + "\r\n" +
                              "Content-Type: text/plain\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n";
                byte[] headBytes = Encoding.ASCII.GetBytes(head);
                stream.Write(headBytes, 0, headBytes.Length);
                stream.Write(bytes, 0, bytes.Length);
                Console.WriteLine(requestLine + " -> " + (found ? "200 " + body : "404"));
            }
            catch (Exception e)
            {
                Console.WriteLine("TimeServer: " + e.Message);
            }
        }
    }
}
