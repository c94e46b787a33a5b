using System;
using System.IO;
using System.Linq;
using Serilog.Events;
using Serilog.Formatting;

namespace GarleVik.Log;

public class CustomFormatter : ITextFormatter
{
    public void Format(LogEvent logEvent, TextWriter output)
    {
        if (logEvent == null) throw new ArgumentNullException(nameof(logEvent));
        if (output == null) throw new ArgumentNullException(nameof(output));

        // Write the timestamp
        output.Write("[");
        output.Write(logEvent.Timestamp.ToString("yyyy-MM-dd HH:mm:ss.fff"));
        output.Write("] [");
        
        // Properties are matched by a substring of the key, and the first match wins; when nothing
        // matches, the default pair has a null Value and Write prints nothing, giving "Thread-]".
        var threadID = logEvent.Properties.FirstOrDefault(p => p.Key.Contains("ThreadId"));
        output.Write("Thread-");
        output.Write(threadID.Value);
        output.Write("] [");
        
        var levelMessage = ConvertLogLevel(logEvent.Level);
        output.Write(levelMessage);
        
        output.Write("] <");
        string? filePath = logEvent.Properties
            .FirstOrDefault(p => p.Key.Contains("FilePath")).Value?.ToString();
        output.Write(filePath);
        output.Write(":");
        var memberName = logEvent.Properties
            .FirstOrDefault(p => p.Key.Contains("MemberName")).Value?.ToString();
        output.Write(memberName);
        
        output.Write(":");
        var lineNumber = logEvent.Properties
            .FirstOrDefault(p => p.Key.Contains("LineNumber")).Value?.ToString();
        output.Write(lineNumber);
        
        // Write the log messages
        output.Write("> ");

        // The template text is written as it stands, without substituting property values; the
        // logger methods here pass the whole message as the template.
        output.Write(logEvent.MessageTemplate);
        output.Write(Environment.NewLine);
    }

    /// <summary>
    /// An enum value outside the six named levels falls to the default, so a cast 7 prints
    /// "FATAL-7".
    /// </summary>
    private string ConvertLogLevel(LogEventLevel logLevel)
    {
        switch (logLevel)
        {
            case LogEventLevel.Verbose:
                return "TRACE";
            case LogEventLevel.Debug:
                return "DEBUG";
            case LogEventLevel.Information:
                return "INFO";
            case LogEventLevel.Warning:
                return "WARN";
            case LogEventLevel.Error:
                return "ERROR";
            case LogEventLevel.Fatal:
                return "FATAL";
            default:
              return "FATAL-"+ logLevel;
        }
    }
}
