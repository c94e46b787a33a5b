using GarleVik.KiotaModels.Models;
using GarleVik.Log;
using GarleVik.Utils;
using Newtonsoft.Json.Linq;

namespace GarleVik.Configuration.RuntimeConfiguration
{
    /// <summary>
    /// Holds the runtime Config read from disk with backup and default fallbacks, plus the static
    /// network settings for one AppSpace.
    /// </summary>
    public class RuntimeConfigurationProvider
    {
        private const string NetworkStorage = "FILES";
        private readonly string _configFile;
        private readonly string _backupConfigFile;
        private readonly string _cmdParameters;
        private uint _subscriber;
        private uint _publisher;
        private Config _runtimeConfiguration;
        private Network _staticNetworkConfiguration;
        private ILogger _logger;
        private AppSpace _appSpace;

        public uint SubscriberPort => _subscriber;

        public uint PublisherPort => _publisher;

        public RuntimeConfigurationProvider(string configFile, string cmdParameters, ILogger logger, AppSpace appSpace)
        {
            _configFile = configFile;
            // A relative path, so the backup location depends on the process working directory.
            _backupConfigFile = "../configBackup.json";
            _cmdParameters = cmdParameters;
            _subscriber = 0;
            _publisher = 0;
            _logger = logger;
            _appSpace = appSpace;

            // Network settings are loaded before the runtime configuration and do not come from
            // the runtime file.
            ReloadStaticNetworkConfig(appSpace);
            ReloadRuntimeConfiguration();
        }

        public Config RuntimeConfiguration
        {
            get
            {
                if (_runtimeConfiguration == null)
                {
                    ReloadRuntimeConfiguration();
                }

                return _runtimeConfiguration;
            }
        }

        /// <summary>
        /// Caches the first parse; later calls return it whatever space they pass.
        /// </summary>
        public Network StaticNetworkConfiguration(AppSpace space)
        {
            if (space == AppSpace.Admin)
            {
                if (_staticNetworkConfiguration == null)
                    _staticNetworkConfiguration = PathUtil.ParseAdminStaticNetwork();
            }
            else
            {
                if (_staticNetworkConfiguration == null)
                    _staticNetworkConfiguration = PathUtil.ParseUserSpaceStaticNetwork();
            }

            return _staticNetworkConfiguration;
        }

        public void UpdatePorts(uint pub, uint sub)
        {
            _publisher = pub;
            _subscriber = sub;
            ReloadRuntimeConfiguration();
        }

        /// <summary>
        /// The network settings are re-parsed only while no runtime configuration is loaded.
        /// </summary>
        public string GetServerUrl()
        {
            if (_runtimeConfiguration == null)
            {
                ReloadStaticNetworkConfig(_appSpace);
            }

            return _staticNetworkConfiguration.ServerUrl;
        }

        public string GetAdminUrl()
        {
            if (_runtimeConfiguration == null)
            {
                ReloadStaticNetworkConfig(_appSpace);
            }

            return _staticNetworkConfiguration.AdminUrl;
        }

        /// <summary>
        /// The backup is written last, from the file just saved, so it only mirrors a configuration
        /// that has already been written.
        /// </summary>
        public void StoreAndReload( AgentParametersDto genericConfiguration)
        {
            UpdateConfigurationFile(genericConfiguration);
            ReloadRuntimeConfiguration();
            SaveBackupConfigurationFile();
        }

        public void SaveBackupConfigurationFile()
        {
            var parsedConfig = LoadFromFile();
            ConfigurationParser.Serialize(_backupConfigFile, parsedConfig);
        }
        
        /// <summary>
        /// Rewrites the file in normalized form; this also repairs it from the backup or defaults
        /// through LoadFromFile, and errors are ignored.
        /// </summary>
        public void UpdateConfigurationFile()
        {
            try
            {
                var parsedConfig = LoadFromFile();
                ConfigurationParser.Serialize(_configFile, parsedConfig);
            }
            catch (System.Exception)
            {
            }
        }

        private void UpdateConfigurationFile(AgentParametersDto genericConfiguration)
        {
            var parsedConfig = LoadFromFile();
            parsedConfig.GenericConfiguration = genericConfiguration;
            ConfigurationParser.Serialize(_configFile, parsedConfig);
        }

        private void ReloadRuntimeConfiguration()
        {
            _runtimeConfiguration = LoadFromFile();
        }
        
        private void ReloadStaticNetworkConfig(AppSpace appSpace)
        {
            if (appSpace == AppSpace.Admin)
            {
                _staticNetworkConfiguration = PathUtil.ParseAdminStaticNetwork();
            }
            else
            {
                _staticNetworkConfiguration = PathUtil.ParseUserSpaceStaticNetwork();
            }
        }

        /// <summary>
        /// Order: the main file, then the backup copied over the main file, then defaults. A file
        /// counts as valid only when it has a "generic" section.
        /// </summary>
        private Config LoadFromFile()
        {
            try
            {
                var parsedConfig = ConfigurationParser.Parse<Config>(_configFile);
                if (parsedConfig != null && parsedConfig.GenericConfiguration != null && ConfigurationParser.Parse<JObject>(_configFile)["generic"] != null)
                {
                    return parsedConfig;
                }
            }
            catch (System.Exception)
            {
            }
            
            try
            {
                var backupParsedConfig = ConfigurationParser.Parse<Config>(_backupConfigFile);

                if (backupParsedConfig !=null && backupParsedConfig.GenericConfiguration != null && ConfigurationParser.Parse<JObject>(_backupConfigFile)["generic"] != null)
                {
                    ConfigurationParser.Serialize(_configFile, backupParsedConfig);   
                    return backupParsedConfig;
                }
            
                // A backup that exists but lacks a generic section leaves the backup file
                // unchanged and only resets the main file.
                ConfigurationParser.Serialize(_configFile, new Config());
                return new Config();
            }
            catch
            {
                ConfigurationParser.Serialize(_configFile, new Config());
                ConfigurationParser.Serialize(_backupConfigFile, new Config());
                
                return new Config();
            }
        }

        public void SetLogger(ILogger logger)
        {
            _logger = logger;
        }
    }
}
