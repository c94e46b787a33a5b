/*
 * Maps a GarleVik installer configuration into the serializable silent-install form. The path and
 * URL settings and the installation type are copied as they are. The component list is turned into
 * a list of section names.
 */
using System.Collections.Generic;
using GarleVik.Component;
using GarleVik.Configuration.Installer;

namespace NorbeVo.Configuration.Installer
{
    public static class SilentInstallConfigurationBuilder
    {
        public static SilentInstallConfiguration Construct(InstallerConfiguration configuration)
        {
            return new SilentInstallConfiguration()
            {
                Path = configuration.Path,
                ServerUrl = configuration.ServerUrl,
                AdminUrl = configuration.AdminUrl,
                BaseUrl = configuration.BaseUrl,
                InstallationType = configuration.InstallationType,
                Sections = ConstructSections(configuration.Components)
            };
        }

        /// <summary>
        /// Each component becomes the string from its ToString, in the same order, and duplicates
        /// are kept. An empty list gives an empty list, and a null list throws at the foreach.
        /// </summary>
        private static List<string> ConstructSections(List<ComponentType> components)
        {
            var sections = new List<string>();

            foreach (var component in components)
            {
                sections.Add(component.ToString());
            }

            return sections;
        }
    }

}
