namespace GarleVik.Users
{
    /// <summary>
    /// EvdaVex.cs and Updater.cs import this namespace; it holds nothing else.
    /// </summary>
    internal static class Users
    {
    }
}
