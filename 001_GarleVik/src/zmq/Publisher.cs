using GarleVik.Configuration;
using GarleVik.Log;

namespace GarleVik.zmq;

#nullable enable
/// <summary>
/// Every member of this class is empty, so nothing is ever sent.
/// </summary>
public class Publisher : IDisposable
{
    private readonly ILogger _logger;

    public Publisher(IListenerPublisherConfiguration configuration, ILogger logger)
    {}
    
    public void Dispose()
    {
    }

    protected void Send(string msg)
    {
    }

}
