namespace GarleVik.Configuration.RuntimeConfiguration
{
    /// <summary>
    /// Only Admin reads the admin static network file; every other space reads the user space one.
    /// </summary>
    public enum AppSpace
    {
        Admin,
        RuntimeAdmin
    }
}
