using System.Collections.Concurrent;
using System.IO.Pipes;
using GarleVik.Log;
using GarleVik.Utils;
using GarleVik.zmq;
using Newtonsoft.Json;

namespace ZenveRa.NamedPipes;

/// <summary>
/// Client side of the supervisor's message pipe. Each line on the pipe is one MessagePipeSupervisor
/// as JSON; InitCollecting queues them per message type and getData takes them one at a time.
/// </summary>
public class SupervisorClient
{
    private static readonly ConcurrentDictionary<PipeOutputMessageType, ConcurrentQueue<MessagePipeSupervisor>> Queues = new();
    private readonly ILogger _logger;

    public SupervisorClient(ILogger logger)
    {
        _logger = logger;
    }

    public static string PipeName => "supervisor_" + StringUtils.Sha256Hash(Environment.UserDomainName + "\\" + Environment.UserName);

    public void InitCollecting()
    {
        var pipe = new NamedPipeClientStream(".", PipeName, PipeDirection.In);
        pipe.Connect();
        new Thread(() => Collect(pipe)) { IsBackground = true }.Start();
    }

    private void Collect(NamedPipeClientStream pipe)
    {
        using var reader = new StreamReader(pipe);
        string line;
        while ((line = reader.ReadLine()) != null)
        {
            try
            {
                var message = JsonConvert.DeserializeObject<MessagePipeSupervisor>(line);
                if (message != null)
                    Queues.GetOrAdd(message.MessageType, _ => new ConcurrentQueue<MessagePipeSupervisor>()).Enqueue(message);
            }
            catch (JsonException e)
            {
                _logger.Error($"Invalid supervisor message: {e.Message}");
            }
        }
        _logger.Debug("Supervisor pipe closed");
    }

    public static MessagePipeSupervisor getData(PipeOutputMessageType type)
    {
        return Queues.TryGetValue(type, out var queue) && queue.TryDequeue(out var message) ? message : null;
    }
}
