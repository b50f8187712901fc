// Stand-in for the promo ad server: serves promo/ over HTTPS on 127.0.0.1.
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

public class PromoServer : IDisposable
{
    readonly TcpListener listener = new(IPAddress.Loopback, 0);
    public readonly X509Certificate2 Certificate =
        new CertificateRequest("CN=promo.example", ECDsa.Create(), HashAlgorithmName.SHA256).CreateSelfSigned(DateTimeOffset.Now, DateTimeOffset.MaxValue);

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
            var stream = new SslStream(client.GetStream());
            await stream.AuthenticateAsServerAsync(Certificate);
            var reader = new StreamReader(stream);
            var file = Path.Join(AppContext.BaseDirectory, "promo", (await reader.ReadLineAsync()).Split(' ')[1]);
            while (await reader.ReadLineAsync() is { Length: > 0 }) { }
            var body = File.ReadAllBytes(file);
            await stream.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nConnection: close\r\nContent-Length: " + body.Length + "\r\n\r\n"));
            await stream.WriteAsync(body);
        }
    }

    public void Dispose() => listener.Stop();
}
