using GarleVik.Component;

namespace GarleVik.Configuration.Installer
{
    /// <summary>
    /// What an installation run is given: target path, URLs, storage, type ("Update" or
    /// "InstallUser") and the components to install.
    /// </summary>
    public class InstallerConfiguration
    {
        public string Path { get; set; }
        public string ServerUrl { get; set; }
        public string AdminUrl { get; set; }
        public string BaseUrl { get; set; }
        public string Storage { get; set; }
        public string InstallationType { get; set; }
        public List<ComponentType> Components { get; set; }
    }
}
