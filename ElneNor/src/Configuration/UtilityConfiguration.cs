using System.CommandLine;

namespace ElneNor.Configuration;

/// <summary>
/// The activator's command line: --period (minutes, 0 for the default) and --restore.
/// </summary>
public class UtilityConfiguration
{
    public int ExecutionPeriod { get; set; }
    public bool RestoreMode { get; set; }

    public int GetExecutionPeriod() => ExecutionPeriod;

    public bool Restore() => RestoreMode;

    /// <summary>
    /// Null when the handler did not run (help or a parse error).
    /// </summary>
    public static UtilityConfiguration? Parse(string[] args)
    {
        UtilityConfiguration? configuration = null;
        var periodOption = new Option<int>("--period", "Execution period in minutes, 0 for the default");
        var restoreOption = new Option<bool>("--restore", "Start in restore mode");
        var rootCommand = new RootCommand("PelvatorAgent activator") { periodOption, restoreOption };
        rootCommand.SetHandler(context =>
        {
            configuration = new UtilityConfiguration
            {
                ExecutionPeriod = context.ParseResult.GetValueForOption(periodOption),
                RestoreMode = context.ParseResult.GetValueForOption(restoreOption),
            };
        });
        rootCommand.Invoke(args);
        return configuration;
    }
}
