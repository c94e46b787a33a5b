namespace GarleVik.Version
{
    /// <summary>
    /// The running version, set once at start from the dotted product or assembly version.
    /// </summary>
    public static class VersionProvider
    {
        public static string VersionWithDots { get; private set; } = "";

        public static string VersionToPrint => VersionWithDots;

        /// <summary>
        /// The digits of the dotted version; its last two are the attempt number.
        /// </summary>
        public static string Version { get; private set; } = "";

        public static void Construct(string dottedVersion)
        {
            VersionWithDots = (dottedVersion ?? "").Split('+')[0];
            Version = new string(VersionWithDots.Where(char.IsDigit).ToArray());
        }
    }
}
