using System.Runtime.CompilerServices;

namespace GarleVik.Log;

/// <summary>
/// The agent's log calls; each one carries the caller's member, file and line.
/// </summary>
public interface ILogger
{
    void Info(string msg, [CallerMemberName] string? memberName = "", [CallerFilePath] string? sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0);
    void Error(string msg, [CallerMemberName] string? memberName = "", [CallerFilePath] string? sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0);
    void Debug(string msg, [CallerMemberName] string? memberName = "", [CallerFilePath] string? sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0);
}
