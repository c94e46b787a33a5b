namespace GarleVik.Configuration.RuntimeConfiguration
{
    public enum LogLevel
    {
        Debug,
        Info,
        Warn,
        Error
    }
}
