namespace GarleVik.Converter
{
    /// <summary>
    /// Updater.cs imports this namespace; it holds nothing else.
    /// </summary>
    internal static class Converter
    {
    }
}
