using System.Runtime.InteropServices;
using GarleVik.Configuration.Metrics;
using GarleVik.Configuration.RuntimeConfiguration;
using GarleVik.KiotaModels.Models;
using GarleVik.Utils;
using TalvaNor.Collector;
using TalvaNor.Configuration;
using TalvaNor.Database.Models;
using Newtonsoft.Json;

namespace TalvaNor.Configuration
{
    /// <summary>
    /// Process-wide static cache of the admin runtime configuration and per-user parameters. These
    /// members take no locks.
    /// </summary>
    public static class ConfigurationProvider
    {
        /// <summary>
        /// This path is resolved against the current working directory, two levels up.
        /// </summary>
        private const string ConfigurationFile = "../../admin_config.json";
        /// <summary>
        /// The settings cache and the generic parameters cache both use this one file. Each write
        /// replaces the whole file with its own dictionary type.
        /// </summary>
        private const string OfflineConfigurationFile = "config.json";

        private static MetricsRuntimeConfiguration _configuration;

        public static Dictionary<string, ConfigurationHM> memoryConfiguration;

        public static Dictionary<string, AgentParametersDto> memoryGenericConfig;

        /// <summary>
        /// Builds the runtime configuration lazily on first call, then keeps reusing it. The null
        /// check has no lock, so two threads entering together could each build one.
        /// </summary>
        public static MetricsRuntimeConfiguration Get()
        {
                if (_configuration == null)
                {
                    var config = LoadParametersFile();
                    var network = PathUtil.ParseAdminStaticNetwork();
                    _configuration = new MetricsRuntimeConfiguration(config, network);
                }


            return _configuration;
        }


        /// <summary>
        /// Lookup order is the memory cache, then the file, then the defaults. If the user is
        /// missing from the file, the indexer throws, the empty catch swallows it, and the defaults
        /// are returned. By then the memory cache has already been filled from the file.
        /// </summary>
        public static AgentParametersDto GetConfig(string user)
        {
            if (memoryGenericConfig != null && memoryGenericConfig.TryGetValue(user, out var value))
            {
                return value;
            }

            if (File.Exists(OfflineConfigurationFile))
            {
                string json = File.ReadAllText(OfflineConfigurationFile);
                try
                {
                    var configs = JsonConvert.DeserializeObject<Dictionary<string, AgentParametersDto>>(json);
                    memoryGenericConfig = configs.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
                    return configs[user];
                }
                catch (Exception)
                {
                }
            }

            return DefaultParameters();
        }

        public static AgentParametersDto DefaultParameters()
        {
            return new AgentParametersDto
            {
                LogLevel = AgentParametersDto_logLevel.INFO,
                WorkingMode = AgentParametersDto_workingMode.NORMAL,
                DynamicSettings = new List<SettingsDto>(),
                StopAgent = false,
                EnableExtension = false,
                EnableAdminRecorder = false,
                DisableAutoUpdate = true,
                EnableMetricsCollection = false,
                HideTrayIcon = false,
                UnpackUserSpace = true,
                DisableScreenshots = false,
                EnablePageLoadingTimeTracking = false,
                DisableFunctionSending = false,
                EnableNotification = false
            };
        }
        
        /// <summary>
        /// Returns a user's settings. Once the memory cache exists, a user not in it gets a fresh
        /// Default() that is never stored or persisted.
        /// </summary>
        public static ConfigurationHM ConfigurationGetter(string user)
        {

            if (memoryConfiguration != null)
            {
                if (memoryConfiguration.ContainsKey(user))
                {
                    return memoryConfiguration[user];
                }

                return ConfigurationHM.Default();
            }

            if (File.Exists(OfflineConfigurationFile))
            {
                string json = File.ReadAllText(OfflineConfigurationFile);
                try
                {
                   var configs = JsonConvert.DeserializeObject<Dictionary<string, ConfigurationHM>>(json);
                    
                    // The cache adopts the deserialized dictionary itself, so the Add below also
                    // lands in memoryConfiguration before it is written back to disk.
                    if(memoryConfiguration == null)
                        memoryConfiguration = configs;

                    if (configs != null && configs.ContainsKey(user))
                        return configs[user];

                    // If the file deserializes to null, configs is null here and throws. The catch
                    // below then deletes the file.
                    configs.Add(user, ConfigurationHM.Default());
                    UpdateConfigurationHM();
                    return configs[user];
                }
                catch (Exception)
                {
                    // A file that is unreadable or of the wrong shape is deleted, so the next call
                    // rebuilds it from defaults.
                    File.Delete(OfflineConfigurationFile);
                    return ConfigurationHM.Default();
                 }
            }
            else
            {
                // No file yet: the file is seeded with this user's defaults and the memory cache
                // is filled with them.
                var configurations = new Dictionary<string, ConfigurationHM>
                {
                    {
                        user, ConfigurationHM.Default()
                    }
                };
                CreateDefaultConfig(configurations);
                memoryConfiguration = configurations;
                return ConfigurationHM.Default();
            }
        }
        
        // update tutti i parametri utente
        public static void UpdateConfigurationHM()
        { 
            // Serializes the whole memory cache. If the cache is null, the file gets the text
            // "null".
            string json = JsonConvert.SerializeObject(memoryConfiguration, Formatting.Indented);
            File.WriteAllText(OfflineConfigurationFile, json);
        }


        /// <summary>
        /// Replaces the user's entry and rewrites the file with every cached user's parameters. The
        /// Add inside the null branch is then overwritten by the indexer assignment with the same
        /// value.
        /// </summary>
        public static void UpdateConfiguration(string user, AgentParametersDto config)
        {
            if (memoryGenericConfig == null)
            {
                memoryGenericConfig = new Dictionary<string, AgentParametersDto>();
                memoryGenericConfig.Add(user, config);
            }
            memoryGenericConfig[user] = config;
            string json = JsonConvert.SerializeObject(memoryGenericConfig, Formatting.Indented);
            File.WriteAllText(OfflineConfigurationFile, json);
        }

        /// <summary>
        /// Requires memoryConfiguration to be non-null, otherwise a NullReferenceException is
        /// thrown.
        /// </summary>
        public static void UpdateConfigurationHM(string user, ConfigurationHM configuration)
        {
            memoryConfiguration[user] = configuration;
            
            string json = JsonConvert.SerializeObject(memoryConfiguration, Formatting.Indented);
            File.WriteAllText(OfflineConfigurationFile, json);
        }
        
        /// <summary>
        /// Write failures are ignored, so the caller still returns the defaults it already holds in
        /// memory.
        /// </summary>
        private static void CreateDefaultConfig(Dictionary<string, ConfigurationHM> configurations)
        {
            try
            {
                string json = JsonConvert.SerializeObject(configurations, Formatting.Indented);
                File.WriteAllText(OfflineConfigurationFile, json);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A missing or unparsable admin file yields an empty Config rather than an exception.
        /// </summary>
        private static GarleVik.Configuration.RuntimeConfiguration.Config LoadParametersFile()
        {
            try
            {
                return GarleVik.Configuration.ConfigurationParser.Parse<GarleVik.Configuration.RuntimeConfiguration.Config>(ConfigurationFile);
            }
            catch (Exception)
            {
                return new GarleVik.Configuration.RuntimeConfiguration.Config();
            }
        }
    }
    
    
    public class MetadataService
    {
        public static Metadata GetDefault;
        
        /// <summary>
        /// A null uuid gives an empty userUuid, because calling ToString on an empty Nullable
        /// returns "".
        /// </summary>
        public static void SetDefaultMetadata(string username, Guid? uuid, string hostname)
        {
            GetDefault   =  new Metadata{
                userUuid = uuid.ToString(),
                hostName = hostname,
                clientName = username
            };
        }
    }
    
    /// <summary>
    /// Process names used to pick out the agent's own processes. Being [JsonIgnore], they always
    /// come from this constructor, never from JSON.
    /// </summary>
    public class PelvatorSpecific
    {
        public PelvatorSpecific()
        {
            Executables = new List<string>();
            Executables.Add("ZenveRa");
            Executables.Add("BelsaVik");
            Executables.Add("ElneNor");
            Executables.Add("NorbeVo");
            Java = new List<string>();
            Java.Add("pelvator-processor.jar");
        }

        [JsonIgnore]
        public List<string> Executables { get; set; }
        
        [JsonIgnore]
        public List<string> Java { get; set; }
    }

    /// <summary>
    /// Defaults for the push endpoint and job name, used when the JSON does not supply them.
    /// </summary>
    public class PrometheusConfiguration
    {
        public PrometheusConfiguration()
        {
            Endpoint = "pushgateway/metrics";
            Job = "pelvator-agent";
        }
        
        [JsonProperty("endpoint")]
        public string Endpoint { get; set; }
        
        [JsonProperty("job")]
        public string Job { get; set; }
    }

    public class MetricsRuntimeConfiguration
    {
        private readonly Config _config;
     
        private readonly string _victoriaMetricEndpoint;
        private readonly Network _network;

        public MetricsRuntimeConfiguration(Config config, Network network)
        {
            _config = config;
            _network = network;
            _victoriaMetricEndpoint = network.BaseUrl + "/rest-proxy/api/agent/hm";
        }

        public string AdminUrl => _network.AdminUrl;

        public string ServerUrl => _network.ServerUrl;
        
        public string BaseUrl => _network.BaseUrl;

        public Threshold GetThreshold()
        {
            return _config.MetricsConfiguration.Threshold;
        }
        
        public string VictoriaMetricEndpoint => _victoriaMetricEndpoint;

        public string PrometheusJob => _config.MetricsConfiguration.Prometheus.Job;

        public List<string> Ignore
        {
            get
            {
                return new List<string>(_config.MetricsConfiguration.Ignore) { "Idle" };
            }
        }

        public List<string> Executables => _config.MetricsConfiguration.PelvatorProcesses.Executables;

        public List<string> Java => _config.MetricsConfiguration.PelvatorProcesses.Java;
    }
}
