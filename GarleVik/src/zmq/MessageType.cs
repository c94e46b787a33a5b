/*
 * Ten message kinds with implicit values zero to nine, so reordering renumbers them.
 */
namespace GarleVik.zmq
{

    public enum MessageType
    {
        LowLevelEvent,
        Configuration,
        LowLevelControl,
        ErrorReporting,
        IAccessArchivePath,
        ComponentMsg,
        DiagnosticInfo,
        TakeScreenshot,
        SystemEvent,
        OpenUrl
    }
}
