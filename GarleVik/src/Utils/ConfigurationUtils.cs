using GarleVik.KiotaModels.Models;

namespace GarleVik.Utils
{
    public static class ConfigurationUtils
    {
        /// <summary>
        /// True when a dynamic setting whose key holds "PluginInstall" has mode in its value
        /// ("Host", "User", "gpo-offline", "External"); case-sensitive.
        /// </summary>
        public static bool CheckInstallParamParameter(AgentParametersDto parameters, string mode)
        {
            return parameters?.DynamicSettings?.Any(setting =>
                setting.Key != null && setting.Key.Contains("PluginInstall") &&
                setting.Value != null && setting.Value.Contains(mode)) ?? false;
        }

        public static bool CheckPluginInstall(AgentParametersDto parameters, string mode)
        {
            return CheckInstallParamParameter(parameters, mode);
        }
    }
}
