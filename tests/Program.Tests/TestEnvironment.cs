using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;

// Several classes under test keep static state and resolve paths against the working directory,
// so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests;

public static class TestEnvironment
{
    /// <summary>
    /// %PUBLIC% for the whole test run: PathUtil.GetVolumenDriveForUsersCatalog() is its parent.
    /// </summary>
    public static readonly string UsersFolder = Path.Combine(Path.GetTempPath(), "pelvator-tests-" + Environment.ProcessId, "Users");

    [ModuleInitializer]
    internal static void Init()
    {
        Directory.CreateDirectory(Path.Combine(UsersFolder, "Public"));
        Environment.SetEnvironmentVariable("PUBLIC", Path.Combine(UsersFolder, "Public"));
    }

    /// <summary>
    /// A new empty folder; with enter set it becomes the working directory.
    /// </summary>
    public static string NewFolder(bool enter = false)
    {
        var dir = Path.Combine(Path.GetTempPath(), "pelvator-tests-" + Environment.ProcessId, Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        if (enter) Directory.SetCurrentDirectory(dir);
        return dir;
    }
}

/// <summary>
/// A request the loopback server received; the body is gunzipped when it came gzip-encoded.
/// </summary>
public record ReceivedRequest(string Method, string Path, NameValueCollection Headers, string Body);

/// <summary>
/// An HTTP server on 127.0.0.1 that records each request and answers with what the test's handler
/// returns.
/// </summary>
public sealed class LoopbackServer : IDisposable
{
    private readonly HttpListener _listener = new();
    private readonly Func<ReceivedRequest, (int Status, string Body)> _handler;

    public ConcurrentQueue<ReceivedRequest> Requests { get; } = new();
    public string Url { get; }

    public LoopbackServer(Func<ReceivedRequest, (int Status, string Body)> handler)
    {
        _handler = handler;
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = $"http://127.0.0.1:{port}";
        _listener.Prefixes.Add(Url + "/");
        _listener.Start();
        Task.Run(Serve);
    }

    private async Task Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await _listener.GetContextAsync(); }
            catch (Exception) { return; }
            Stream input = context.Request.InputStream;
            if (context.Request.Headers["Content-Encoding"] == "gzip")
                input = new GZipStream(input, CompressionMode.Decompress);
            var body = await new StreamReader(input, Encoding.UTF8).ReadToEndAsync();
            var request = new ReceivedRequest(context.Request.HttpMethod, context.Request.RawUrl, context.Request.Headers, body);
            Requests.Enqueue(request);
            var (status, answer) = _handler(request);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            var bytes = Encoding.UTF8.GetBytes(answer ?? "");
            await context.Response.OutputStream.WriteAsync(bytes);
            context.Response.Close();
        }
    }

    public void Dispose()
    {
        _listener.Close();
    }
}
