using GarleVik.KiotaModels.Models;
using Serilog.Events;

namespace GarleVik.Configuration.RuntimeConfiguration
{
    /// <summary>
    /// Converts between the server DTO level, the agent LogLevel and Serilog levels.
    /// </summary>
    public static class LogLevelUtils
    {
        public static string ToString(LogLevel level)
        {
            switch (level)
            {
                case LogLevel.Debug:
                    return "DEBUG";
                case LogLevel.Info:
                    return "INFO";
                case LogLevel.Warn:
                    return "WARN";
                case LogLevel.Error:
                    return "ERROR";
                // Unknown values map to "ERROR", the least verbose level handled here.
                default:
                    return "ERROR";
            }
        }
        public static LogLevel ToAgentLoglevel(AgentParametersDto_logLevel? logLevel)
        {
            switch (logLevel)
            {
                case AgentParametersDto_logLevel.DEBUG:
                    return LogLevel.Debug;
                case AgentParametersDto_logLevel.INFO:
                    return LogLevel.Info;
                case AgentParametersDto_logLevel.WARN:
                    return LogLevel.Warn;
                case AgentParametersDto_logLevel.ERROR:
                    return LogLevel.Error;
            }

            // Reached for null and for any unlisted DTO value, so a missing level logs at Error.
            return LogLevel.Error;

        }
        public static LogEventLevel ToSerilogLevel(LogLevel level)
        {
            switch (level)
            {
                case LogLevel.Debug:
                    return LogEventLevel.Debug;
                case LogLevel.Info:
                    return LogEventLevel.Information;
                case LogLevel.Warn:
                    return LogEventLevel.Warning;
                case LogLevel.Error:
                    return LogEventLevel.Error;
                // Unlisted values map to Error, the same fallback as the other conversions.
                default:
                    return LogEventLevel.Error;
            }
        }
    }
}
