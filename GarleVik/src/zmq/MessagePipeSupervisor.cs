namespace GarleVik.zmq;

#nullable enable

/// <summary>
/// One message received from the supervisor, carrying its type and its text content.
/// </summary>
public class MessagePipeSupervisor
{
    private PipeOutputMessageType messageType;
    string content;

    public string Content
    {
        get => content;
        set => content = value;
    }

    public PipeOutputMessageType MessageType
    {
        get => messageType;
        set => messageType = value;
    }
}
