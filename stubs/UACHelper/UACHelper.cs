// Stand-in for the UACHelper package (not served here). It offers only IsElevated, the member
// EvdaVex reads, and answers from .NET's own Environment.IsPrivilegedProcess.
namespace UACHelper
{
    public static class UACHelper
    {
        public static bool IsElevated => Environment.IsPrivilegedProcess;
    }
}
