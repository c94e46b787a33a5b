// Stand-in for the agent's backend server, which cannot be had: it answers only from its data folder.
//
// Start: dotnet run --project stubs/PelvatorServer -- --urls http://127.0.0.1:PORT --data DIR
//
// GET  /<path>   -> DIR/<path>.json (application/json), else DIR/<path> (application/octet-stream), else 404.
//                   /rest-proxy/api/agent/healthcheck answers 200 while the server runs.
// POST /<path> -> stored as DIR/posted/<path>/<n>.json (n = 1, 2, ...) in the form
//                   {"method":"POST","headers":{"Name":"value",...},"body":"<body text, gunzipped if Content-Encoding: gzip>"}
//                   and answered 200 with an empty body.
using System.IO.Compression;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(args);
var dataDir = Path.GetFullPath(builder.Configuration["data"] ?? throw new ArgumentException("missing --data DIR"));
Directory.CreateDirectory(dataDir);
var app = builder.Build();
var postLock = new object();
var jsonOptions = new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

// Maps a request path to a full path inside dataDir, or null when it would leave dataDir.
string? MapPath(string root, string? requestPath, string suffix = "")
{
    var relative = (requestPath ?? "").Trim('/');
    if (relative.Length == 0) return null;
    var full = Path.GetFullPath(Path.Combine(root, relative) + suffix);
    return full.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal) ? full : null;
}

app.MapGet("/rest-proxy/api/agent/healthcheck", () => Results.Ok());

app.MapMethods("/{**path}", new[] { "GET" }, (HttpRequest request) =>
{
    var json = MapPath(dataDir, request.Path.Value, ".json");
    if (json != null && File.Exists(json)) return Results.File(json, "application/json");
    var other = MapPath(dataDir, request.Path.Value);
    if (other != null && File.Exists(other)) return Results.File(other, "application/octet-stream");
    return Results.NotFound();
});

app.MapMethods("/{**path}", new[] { "POST" }, async (HttpRequest request) =>
{
    var folder = MapPath(Path.Combine(dataDir, "posted"), request.Path.Value);
    if (folder == null) return Results.BadRequest();

    Stream body = request.Body;
    if (request.Headers.ContentEncoding.Any(e => string.Equals(e, "gzip", StringComparison.OrdinalIgnoreCase)))
        body = new GZipStream(request.Body, CompressionMode.Decompress);
    string text;
    using (var reader = new StreamReader(body)) text = await reader.ReadToEndAsync();

    var headers = new JsonObject();
    foreach (var header in request.Headers) headers[header.Key] = header.Value.ToString();
    var record = new JsonObject { ["method"] = request.Method, ["headers"] = headers, ["body"] = text };

    lock (postLock)
    {
        Directory.CreateDirectory(folder);
        var n = 1;
        while (File.Exists(Path.Combine(folder, $"{n}.json"))) n++;
        File.WriteAllText(Path.Combine(folder, $"{n}.json"), record.ToJsonString(jsonOptions));
    }
    return Results.Ok();
});

app.Run();
