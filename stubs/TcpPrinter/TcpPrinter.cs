// Stands in for a network (TCP/IP) receipt printer, for tests and tries: it listens on 127.0.0.1
// and appends every byte it receives to a file.
// Run by hand: dotnet run --project stubs/TcpPrinter -- <port> <file>
using System.Net;
using System.Net.Sockets;

public class TcpPrinter : IDisposable
{
    private readonly TcpListener listener;
    private readonly string file;

    /// <summary>
    /// Starts listening on 127.0.0.1 at port (0: any free one).
    /// </summary>
    public TcpPrinter(int port, string file)
    {
        this.file = file;
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        _ = AcceptAsync();
    }

    /// <summary>
    /// The port it listens at.
    /// </summary>
    public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

    public void Stop() => listener.Stop();

    public void Dispose() => Stop();

    private async Task AcceptAsync()
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = await listener.AcceptTcpClientAsync();
            }
            catch (Exception e) when (e is SocketException or ObjectDisposedException)
            {
                return; // stopped
            }
            _ = ReceiveAsync(client);
        }
    }

    private async Task ReceiveAsync(TcpClient client)
    {
        using (client)
        {
            var buffer = new byte[4096];
            int count;
            while ((count = await client.GetStream().ReadAsync(buffer)) > 0)
                lock (listener)
                    using (var output = new FileStream(file, FileMode.Append, FileAccess.Write))
                        output.Write(buffer, 0, count);
        }
    }

    public static void Main(string[] args)
    {
        using var printer = new TcpPrinter(int.Parse(args[0]), args[1]);
        Console.WriteLine($"Listening on 127.0.0.1:{printer.Port}, appending to {args[1]}; Enter stops.");
        Console.ReadLine();
    }
}
