using BelsaVik.Package;
using BelsaVik.Status;
using GarleVik.Log;

namespace BelsaVik.Communication.Decoders;

/// <summary>
/// The processor's pipe also carries "Recording" lines with "start" or "stop", which set its
/// task-level recording state; every other line is a heartbeat.
/// </summary>
public class ProcessorStatusMessageDecoder : HearbeatDecoder
{
    private readonly ProcessorStatusProvider _statusProvider;

    public ProcessorStatusMessageDecoder(ILogger logger, string name, HearbeatProvider heartbeat, ProcessorStatusProvider statusProvider)
        : base(logger, name, heartbeat)
    {
        _statusProvider = statusProvider;
    }

    public override void Decode(string message)
    {
        if (!message.Contains("Recording"))
        {
            base.Decode(message);
        }
        else if (message.Contains("start"))
        {
            _statusProvider.SetTaskLevelRecording(true);
        }
        else if (message.Contains("stop"))
        {
            _statusProvider.SetTaskLevelRecording(false);
        }
    }
}
