namespace GarleVik.Configuration
{
    public interface ILogConfiguration
    {
        object GetLogConfig();
    }
}
