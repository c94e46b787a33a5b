namespace GarleVik.HardwareMonitoring.Models
{
    /// <summary>
    /// Has no members at all.
    /// </summary>
    public class ConfigurationUpdater
    {
    }
}
