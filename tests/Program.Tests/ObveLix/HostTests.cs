using System.Buffers.Binary;
using System.IO.Pipes;
using System.Reflection;
using System.Text;

using GarleVik.Log;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using ObveLix;

using PelvatorNativeMessagingHost;

using Xunit;

namespace Program.Tests.ObveLixTests;

public class HostTests
{
    /// <summary>
    /// Records each message instead of acting on it. The receipt flag is passed through: the first
    /// test sets it and reads answers, and the manifest test needs none.
    /// </summary>
    private class TestHost(bool receipt) : Host(new PelvatorMainLogger(), receipt)
    {
        public readonly List<string> Received = new();
        public override string Hostname => "test.pelvator.host";
        protected override void ProcessReceivedMessage(string data) => Received.Add(data);
    }

    /// <summary>Hands out at most 3 bytes per read, as a pipe may.</summary>
    private class TrickleStream(byte[] data) : MemoryStream(data)
    {
        /// <summary>
        /// Both overloads are capped, so the limit holds whichever one the host calls. The 4-byte
        /// length prefix and the body then arrive across several reads.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count) => base.Read(buffer, offset, Math.Min(count, 3));
        public override int Read(Span<byte> buffer) => base.Read(buffer[..Math.Min(buffer.Length, 3)]);
    }

    /// <summary>
    /// The frame is a 4-byte little-endian length followed by the UTF-8 bytes. For example, {"a":1}
    /// becomes 07 00 00 00 and then its 7 bytes.
    /// </summary>
    private static byte[] Frame(string message)
    {
        var bytes = Encoding.UTF8.GetBytes(message);
        var frame = new byte[4 + bytes.Length];
        BinaryPrimitives.WriteInt32LittleEndian(frame, bytes.Length);
        bytes.CopyTo(frame, 4);
        return frame;
    }

    [Fact]
    public void Listen_HandsOnEachFrameAndAnswersEach_ThenReturnsAtEndOfInput_DroppingACutFrame()
    {
        // "é" takes two UTF-8 bytes, so the body is 312 bytes for 311 chars (prefix 38 01 00 00).
        // A prefix counting chars would cut it short.
        var big = "{\"url\":\"" + new string('x', 300) + "é\"}";
        // The empty frame must still arrive as "". The last header promises 9 bytes but only one
        // follows before input ends, so that frame must not be handed on.
        var input = new TrickleStream([.. Frame("{\"a\":1}"), .. Frame(big), .. Frame(""), 9, 0, 0, 0, (byte)'x']);
        var output = new MemoryStream();
        var host = new TestHost(true);

        host.Listen(input, output);

        Assert.Equal(["{\"a\":1}", big, ""], host.Received);
        var answers = output.ToArray();
        // Answers are framed the same way. Only the first is checked, and it echoes the message
        // under "data".
        var first = BinaryPrimitives.ReadInt32LittleEndian(answers);
        Assert.Equal("{\"a\":1}", (string)JObject.Parse(Encoding.UTF8.GetString(answers, 4, first))["data"]);
    }

    [Fact]
    public void GenerateManifest_WritesStdioManifestNextToExecutable_KeepsItWithoutOverwrite()
    {
        var host = new TestHost(false);
        // Clears any file left by an earlier run, which would otherwise make the first call keep
        // stale content.
        File.Delete(host.ManifestPath);
        try
        {
            host.GenerateManifest("desc", ["chrome-extension://abc/"], false);
            // Overwrite is false, so this call must leave "desc" in place.
            host.GenerateManifest("other", ["chrome-extension://abc/"], false);

            var manifest = JObject.Parse(File.ReadAllText(host.ManifestPath));
            Assert.Equal(Path.Combine(AppContext.BaseDirectory, "test.pelvator.host.json"), host.ManifestPath);
            Assert.Equal("test.pelvator.host", (string)manifest["name"]);
            Assert.Equal("desc", (string)manifest["description"]);
            Assert.Equal(Environment.ProcessPath, (string)manifest["path"]);
            Assert.Equal("stdio", (string)manifest["type"]);
            Assert.Equal(["chrome-extension://abc/"], manifest["allowed_origins"].ToObject<string[]>());
        }
        finally
        {
            File.Delete(host.ManifestPath);
        }
    }

    [Fact]
    public void Configuration_GetJObject_ReturnsWhatTheDesktopAppSent()
    {
        var json = "{\"rules\":[{\"id\":1,\"urls\":[\"a\"]}],\"enabled\":true,\"user\":{\"name\":\"x\"},\"none\":null}";

        var config = JsonConvert.DeserializeObject<Configuration>(json);

        // Nested arrays, objects and an explicit null must all survive the round trip.
        Assert.True(JToken.DeepEquals(JObject.Parse(json), config.GetJObject()));
    }

    /// <summary>Stays open, so the server's reading thread keeps waiting on it after the test.</summary>
    private static NamedPipeClientStream? desktop;

    [Fact]
    public void ConfigurationServer_ParsesEachWholeMessage_HoweverTheReadsCutThem()
    {
        // Pipe ACLs are Windows-only, so the server is handed a connected plain pipe, as if its
        // own Connect had made it.
        var name = "obvelix_test_" + Guid.NewGuid().ToString("N");
        var pipe = new NamedPipeServerStream(name, PipeDirection.InOut);
        desktop = new NamedPipeClientStream(".", name, PipeDirection.InOut);
        var connecting = pipe.WaitForConnectionAsync();
        desktop.Connect();
        connecting.Wait();
        var server = new ConfigurationServer(new PelvatorMainLogger(), "test_");
        // Sets the private field by name. Renaming _pipe makes GetField return null and fail here.
        typeof(ConfigurationServer).GetField("_pipe", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(server, pipe);

        void Send(string text) { desktop!.Write(Encoding.UTF8.GetBytes(text)); desktop.Flush(); }
        void Expect(string json)
        {
            // Parsing happens on the server's own thread, so this polls for up to 10 s before the
            // assertion reports any mismatch.
            for (var i = 0; i < 100 && !JToken.DeepEquals(JObject.Parse(json), server.Config?.GetJObject()); i++) Thread.Sleep(100);
            Assert.Equal(JObject.Parse(json), server.Config?.GetJObject(), JToken.EqualityComparer);
        }

        // Checks that a message ending exactly at a read boundary is parsed without waiting for
        // more bytes.
        var exact = "{\"k\":\"" + new string('x', 1016) + "\"}"; // 1024 bytes, one full read
        Send(exact);
        Expect(exact);

        // Two messages in one write; the later one must be what Config holds.
        Send("{\"n\":1}{\"n\":2}");
        Expect("{\"n\":2}");

        // The "}" inside a string must not end the message. The pause pushes the rest into a
        // separate read.
        Send("{\"s\":\"a}");
        Thread.Sleep(300);
        Send("b\"}");
        Expect("{\"s\":\"a}b\"}");

        // After "null", which is not an object, the next object must still be parsed.
        Send("null");
        Thread.Sleep(300);
        Send("{\"n\":3}");
        Expect("{\"n\":3}");
    }
}
