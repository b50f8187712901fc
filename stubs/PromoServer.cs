// Stand-in for the cross-promotion ad server: serves promo/ on 127.0.0.1 to the game, through a proxy setting.
using System.Net;
using System.Net.Sockets;
using System.Text;

public class PromoServer : IDisposable
{
    readonly TcpListener listener = new(IPAddress.Loopback, 0);

    public PromoServer()
    {
        listener.Start();
        _ = Serve();
    }

    public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

    async Task Serve()
    {
        while (true)
        {
            using var client = await listener.AcceptTcpClientAsync();
            var stream = client.GetStream();
            var reader = new StreamReader(stream);
            // As to a proxy, the request names the whole address, whatever its host.
            var file = Path.Combine(AppContext.BaseDirectory, "promo", (await reader.ReadLineAsync()).Split(' ')[1].Split('/', 4)[3]);
            while (await reader.ReadLineAsync() is { Length: > 0 }) { }
            var body = File.Exists(file) ? File.ReadAllBytes(file) : null;
            var head = body == null ? "404 Not Found\r\nContent-Length: 0" : "200 OK\r\nContent-Length: " + body.Length;
            await stream.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 " + head + "\r\n\r\n"));
            await stream.WriteAsync(body ?? []);
        }
    }

    public void Dispose() => listener.Stop();
}
