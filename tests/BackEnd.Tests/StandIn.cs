using System.Net;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;

/// <summary>
/// Starts the stand-in from stubs/ once for the whole run, on a free loopback port.
/// </summary>
internal static class StandIn
{
    public const string OWNER = "alice@example.com";
    public const string OWNER_PASSWORD = "alice-password";
    public const string MEMBER = "bob@example.com";
    public const string MEMBER_PASSWORD = "bob-password";
    public const string ORG = "research";

    public static readonly string Url;
    public static readonly IServiceProvider Services;

    static StandIn()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}";
        listener.Stop();
        WebApplication app = DacServerStandIn.Build(["--urls", Url, "--BackBlazeAuthorizeUrl", Url]);
        app.StartAsync().GetAwaiter().GetResult();
        Services = app.Services;
    }
}
