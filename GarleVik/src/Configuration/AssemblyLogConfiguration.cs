using System.IO;
using System.Reflection;

namespace GarleVik.Configuration
{
    /// <summary>
    /// Builds a config path relative to the working directory from the lower-cased entry assembly
    /// name, for example "Resources/agent.log.config".
    /// </summary>
    public abstract class AssemblyLogConfiguration : ILogConfiguration
    {
        public virtual object GetLogConfig()
        {
            var assemblyName = 
                Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly()?.GetName().Name.ToLower());
            return "Resources/" + assemblyName + ".log.config";
        }
    }
}
