namespace GarleVik.Extensions
{
    /// <summary>
    /// BelsaVik's ComponentsMonitor imports this namespace; it holds nothing else.
    /// </summary>
    internal static class Extensions
    {
    }
}
