/*
 * Six pipe output kinds; LowLevelControl is 4 here but 2 in MessageType.
 */
namespace GarleVik.zmq;

public enum PipeOutputMessageType
{
    CONFIGURATION,
    COMPONENT,
    TAKE_SCREENSHOT,
    OPEN_URL,
    LowLevelControl,
    IAccessArchivePath
}
