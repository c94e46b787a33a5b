using GarleVik.FileSystem;
using Newtonsoft.Json;

namespace GarleVik.Utils
{
    public static class PathUtil
    {
        /// <summary>
        /// network_config.json in the admin root.
        /// </summary>
        public static string ConfigAdminSpacePath => Path.Combine(AdminRootPathProvider.RootPath, "network_config.json");

        /// <summary>
        /// The folder that holds the users' profiles and Public: the parent of %PUBLIC%.
        /// </summary>
        public static string GetVolumenDriveForUsersCatalog()
        {
            return Directory.GetParent(Environment.GetEnvironmentVariable("PUBLIC")).FullName;
        }

        public static GarleVik.Configuration.RuntimeConfiguration.Network ParseAdminStaticNetwork()
        {
            return ParseStaticNetwork(ConfigAdminSpacePath);
        }

        /// <summary>
        /// Components run in their own folder inside the user space, so its file is one level up.
        /// </summary>
        public static GarleVik.Configuration.RuntimeConfiguration.Network ParseUserSpaceStaticNetwork()
        {
            return ParseStaticNetwork("../network_config.json");
        }

        private static GarleVik.Configuration.RuntimeConfiguration.Network ParseStaticNetwork(string path)
        {
            using FileStream fs = new(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            using StreamReader sr = new(fs);
            return JsonConvert.DeserializeObject<GarleVik.Configuration.RuntimeConfiguration.Network>(sr.ReadToEnd());
        }
    }
}
