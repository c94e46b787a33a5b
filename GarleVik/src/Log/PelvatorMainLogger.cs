/*
 * Sets up a process-wide Serilog file logger and offers Info, Error and Debug methods that tag
 * each event with the caller's member, source file name and line, which CustomFormatter prints.
 * ConfigureLogger must run first: it builds the global logger and the level switch that
 * SetLogLevel adjusts later. Until then GetLogger returns Serilog's default silent logger, and
 * SetLogLevel would dereference a null switch.
 */
using Serilog;
using System.Runtime.CompilerServices;
using GarleVik.KiotaModels.Models;
using GarleVik.Configuration.RuntimeConfiguration;
using Serilog.Core;

namespace GarleVik.Log;


    public class PelvatorMainLogger : ILogger
    {
        private const int MaxFileSizeBytes = 10_000_000;
        private const int MaxRetainedLogFilesCount = 30;
        private static string _outFile;
        private static LoggingLevelSwitch _logLevel;


        /// <summary>
        /// The effective starting level is Debug, because the switch's initial Information is
        /// overwritten at once. Files roll at 10,000,000 bytes or daily, at most 30 are kept, and
        /// shared: true lets other processes write the same file.
        /// </summary>
        public static void ConfigureLogger(string output)
        {
            _outFile = output;
            _logLevel = new LoggingLevelSwitch(Serilog.Events.LogEventLevel.Information);
            _logLevel.MinimumLevel = Serilog.Events.LogEventLevel.Debug;
            
            Serilog.Log.Logger = new LoggerConfiguration()
                
                .MinimumLevel.ControlledBy(_logLevel)
                .WriteTo
                .File(formatter: new CustomFormatter(),
                    path: output,
                    shared: true, rollOnFileSizeLimit: true, fileSizeLimitBytes: MaxFileSizeBytes, rollingInterval:Serilog.RollingInterval.Day,retainedFileCountLimit: MaxRetainedLogFilesCount).Enrich
                .WithThreadId()
                .Enrich.FromLogContext()
                .CreateLogger();
           
        }

        /// <summary>
        /// Changing MinimumLevel on the switch applies to the logger already built, with no
        /// reconfiguration.
        /// </summary>
        public static void SetLogLevel(AgentParametersDto_logLevel? value)
        {
            _logLevel.MinimumLevel =LogLevelUtils.ToSerilogLevel(LogLevelUtils.ToAgentLoglevel(value));
        }


        public void Info(string msg, [CallerMemberName] string? memberName = "", [CallerFilePath] string? sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            // Only the file name of the caller's path is kept, so a path ending in
            // Network\RestCaller.cs is logged as RestCaller.cs.
            GetLogger().ForContext("MemberName", memberName).ForContext("FilePath", Path.GetFileName(sourceFilePath)).ForContext("LineNumber", sourceLineNumber)
                .Information(msg);
        }
        public void Error(string msg, [CallerMemberName] string? memberName = "", [CallerFilePath] string? sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0) 
            => GetLogger().ForContext("MemberName", memberName).ForContext("FilePath", Path.GetFileName(sourceFilePath)).ForContext("LineNumber", sourceLineNumber)
                .Error(msg);

        public void Debug(string msg, [CallerMemberName] string? memberName = "", [CallerFilePath] string? sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0) 
        {
            GetLogger().ForContext("MemberName", memberName).ForContext("FilePath", Path.GetFileName(sourceFilePath)).ForContext("LineNumber", sourceLineNumber)
                .Debug(msg);
        }

    private static Serilog.ILogger GetLogger()
    {
        return Serilog.Log.Logger;
    }
}
