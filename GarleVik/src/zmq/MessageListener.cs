using ZenveRa.NamedPipes;
using GarleVik.Configuration;
using GarleVik.Log;


namespace GarleVik.zmq;

#nullable enable

/// <summary>
/// Polls the supervisor pipe for one message type until Terminate is called.
/// </summary>
public class MessageListener : IDisposable
{
    private readonly ILogger _log;
    private readonly PipeOutputMessageType _messageType;
    /// <summary>
    /// This flag is static, so InitCollecting runs once per process, not once per listener.
    /// </summary>
    private static Boolean init = true;
    
    private SupervisorClient? _client;
    private bool _active = true;

    public MessageListener(PipeOutputMessageType type, ILogger log)
    {
        _messageType = type;
        _log = log;
        _client =PipeCoreProvider.supervisorPipe(_log);
    }

    public void WaitForMessages(OnMessage onMessage, bool trace = true)
    {
        _log.Debug($"Message listener started: [messageType = {_messageType.ToString()}]");
        
        while (_active)
        {
            try
            {
                if (init)
                {
                    _client.InitCollecting();
                    init = false;
                }
                
                var data = SupervisorClient.getData(_messageType);
                if (data != null)
                {
                    // Logging comes after the handler runs. An exception other than IOException in
                    // the handler stops the loop.
                    onMessage.Invoke(data.Content);

                    if (trace) _log.Debug($"Handle message: [message = {data.Content}]");
                }
            }
            catch (IOException e)
            {
                _log.Error($"Exception: {e.Message}");
            }
            // A 1 ms sleep keeps the polling loop from spinning a core at full load.
            Thread.Sleep(1);
        }
        
        _log.Debug($"Message listener terminated: [messageType = {_messageType}");
        
    }

    public void Terminate()
    {
        _active = false;
    }

    public void Dispose()
    {}
}
