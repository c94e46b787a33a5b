namespace GarleVik.Helpers
{
    /// <summary>
    /// Paths.cs imports this namespace; it holds nothing else.
    /// </summary>
    internal static class Helpers
    {
    }
}
