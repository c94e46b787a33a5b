using GarleVik.Configuration;
using GarleVik.Log;
using NetMQ;
using NetMQ.Sockets;

namespace GarleVik.zmq;

#nullable enable
/// <summary>
/// Publishes strings to the supervisor's broker, on its publishing port.
/// </summary>
public class Publisher : IDisposable
{
    private readonly ILogger _logger;
    private readonly PublisherSocket _socket;

    public Publisher(IListenerPublisherConfiguration configuration, ILogger logger)
    {
        _logger = logger;
        _socket = new PublisherSocket();
        _socket.Connect($"tcp://{configuration.GetQueueHost()}:{configuration.GetPublishingPort()}");
    }
    
    public void Dispose()
    {
        _socket.Dispose();
    }

    protected void Send(string msg)
    {
        _socket.SendFrame(msg);
    }

}
