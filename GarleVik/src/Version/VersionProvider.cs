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
        /// The digits of the dotted version, every part after the first padded to two digits
        /// (2025.3.15.1 and 2025.03.15.01 both give 2025031501); its last two are the attempt number.
        /// </summary>
        public static string Version { get; private set; } = "";

        public static void Construct(string dottedVersion)
        {
            VersionWithDots = (dottedVersion ?? "").Split('+')[0];
            Version = string.Concat(VersionWithDots.Split('.').Select((part, i) =>
                new string(part.Where(char.IsDigit).ToArray()).PadLeft(i == 0 ? 0 : 2, '0')));
        }
    }
}
