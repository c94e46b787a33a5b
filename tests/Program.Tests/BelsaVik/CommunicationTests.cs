using System.Globalization;
using System.IO.Pipes;
using BelsaVik.Communication;
using BelsaVik.Communication.Decoders;
using BelsaVik.Communication.NamedPipes;
using BelsaVik.Package;
using BelsaVik.Notifications.Service;
using BelsaVik.Status;
using GarleVik.Configuration;
using GarleVik.Log;
using GarleVik.Utils;
using GarleVik.zmq;
using NetMQ;
using NetMQ.Sockets;
using Xunit;

namespace Program.Tests.BelsaVik;

public class CommunicationTests
{
    [Fact]
    public void HeartbeatAndRecordingLinesReachTheProviders()
    {
        var logger = new PelvatorMainLogger();
        var heartbeat = new HearbeatProvider("Processor");
        var status = new ProcessorStatusProvider(new NotificationService(logger));
        // A random suffix keeps pipe names from colliding between test runs.
        var name = "heartbeatTest" + Guid.NewGuid().ToString("N")[..8];
        new NamedPipeStatusServer(logger, name, new ProcessorStatusMessageDecoder(logger, "Processor", heartbeat, status));

        // The pipe name the server listens on carries a SHA-256 of the current domain and user.
        using var client = new NamedPipeClientStream(".", name + "_" + StringUtils.Sha256Hash(Environment.UserDomainName + "\\" + Environment.UserName), PipeDirection.InOut);
        client.Connect(5000);
        using var writer = new StreamWriter(client) { AutoFlush = true };
        var stale = DateTimeOffset.UtcNow.AddMinutes(-10).ToUnixTimeSeconds();
        // Ten minutes old, with a fractional part, so the process reads as not alive and the
        // dot-decimal parse is exercised.
        writer.WriteLine($"{stale}.5");
        Assert.True(SpinWait.SpinUntil(() => !heartbeat.IsProcessAlive(), 5000));

        // The unparsable line must not break the pipe: the lines after it are still handled.
        writer.WriteLine("not a number");
        writer.WriteLine("Recording start");
        writer.WriteLine(DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
        Assert.True(SpinWait.SpinUntil(() => heartbeat.IsProcessAlive() && status.IsTaskLevelRecordingOn(), 5000));

        writer.WriteLine("Recording stop");
        Assert.True(SpinWait.SpinUntil(() => !status.IsTaskLevelRecordingOn(), 5000));
    }

    [Fact]
    public void HeartbeatServerTakesANewClientAfterABadLineAndReadsADotUnderACommaCulture()
    {
        // The server reads on its own thread, so the comma culture is the default of every thread.
        CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
        var name = "Test" + Guid.NewGuid().ToString("N")[..8];
        using var server = new HeartbeatServer(new PelvatorMainLogger(), name);
        var pipeName = "heartbeat" + name + "_" + StringUtils.Sha256Hash(Environment.UserDomainName + "\\" + Environment.UserName);
        try
        {
            using (var first = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut))
            {
                first.Connect(5000);
                first.Write("not a number\n"u8);
                // -1 is end of stream. After a bad line the server closes this connection.
                Assert.Equal(-1, first.ReadByte());
            }

            using var second = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut);
            // Longer timeout, because the server must first open a new pipe instance.
            second.Connect(15000);
            using var writer = new StreamWriter(second) { AutoFlush = true };
            writer.WriteLine($"{DateTimeOffset.UtcNow.AddMinutes(-10).ToUnixTimeSeconds()}.5");
            Assert.True(SpinWait.SpinUntil(() => !server.IsProcessAlive(), 15000));
        }
        finally
        {
            CultureInfo.DefaultThreadCurrentCulture = null;
        }
    }

    private class Configuration(uint publishingPort) : IListenerPublisherConfiguration
    {
        public uint GetPublishingPort() => publishingPort;
        public uint GetSubscriptionPort() => 0;
        public string GetQueueHost() => "127.0.0.1";
    }

    private class TestPublisher(IListenerPublisherConfiguration configuration) : Publisher(configuration, new PelvatorMainLogger())
    {
        public void Publish(string message) => Send(message);
    }

    [Fact]
    public void BrokerForwardsWhatAPublisherSends()
    {
        using var broker = BrokerProvider.ConstructBroker();
        broker.Serve();
        using var subscriber = new SubscriberSocket();
        subscriber.Connect($"tcp://127.0.0.1:{broker.SubscriberPort}");
        subscriber.Subscribe("");
        using var publisher = new TestPublisher(new Configuration(broker.PublisherPort));

        string received = null;
        // Subscribers miss messages sent before their subscription takes effect, so the message is
        // resent for up to 50 × 100 ms.
        for (var i = 0; i < 50 && received == null; i++)
        {
            publisher.Publish("hello");
            subscriber.TryReceiveFrameString(TimeSpan.FromMilliseconds(100), out received);
        }

        Assert.Equal("hello", received);
        broker.Terminate();
    }

    [Fact]
    public void ATakenPairMakesTheProviderTakeTheNextOne()
    {
        using var first = BrokerProvider.ConstructBroker();
        using var second = BrokerProvider.ConstructBroker();

        // Each broker takes a pair of adjacent ports: the subscriber port, then the publisher port
        // one above it.
        Assert.True(second.SubscriberPort > first.SubscriberPort);
        Assert.Equal(second.SubscriberPort + 1, second.PublisherPort);
    }
}
