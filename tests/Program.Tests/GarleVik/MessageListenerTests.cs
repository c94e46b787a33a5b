using System.Collections.Concurrent;
using System.IO.Pipes;
using GarleVik.Log;
using GarleVik.zmq;
using Xunit;
using ZenveRa.NamedPipes;

namespace Program.Tests.GarleVik;

public class MessageListenerTests
{
    [Fact]
    public void ListenerHandsOnTheContentOfItsTypeOnly()
    {
        // The test plays the supervisor: it owns the pipe server, and the listener connects as the
        // client.
        using var supervisor = new NamedPipeServerStream(SupervisorClient.PipeName, PipeDirection.Out);
        var listener = new MessageListener(PipeOutputMessageType.OPEN_URL, new PelvatorMainLogger());
        var received = new ConcurrentQueue<string>();
        // A background thread, so a listener still blocked in WaitForMessages cannot keep the test
        // run alive.
        new Thread(() => listener.WaitForMessages(received.Enqueue)) { IsBackground = true }.Start();

        supervisor.WaitForConnection();
        using var writer = new StreamWriter(supervisor) { AutoFlush = true };
        // A message of another type is dropped; only OPEN_URL content reaches the callback.
        writer.WriteLine("{\"MessageType\":\"COMPONENT\",\"Content\":\"other\"}");
        writer.WriteLine("{\"MessageType\":\"OPEN_URL\",\"Content\":\"https://example.org\"}");

        Assert.True(SpinWait.SpinUntil(() => !received.IsEmpty, 5000));
        listener.Terminate();
        Assert.Equal(new[] { "https://example.org" }, received);
    }
}
