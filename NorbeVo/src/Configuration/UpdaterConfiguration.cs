/*
 * Carries the updater's settings, all set once by a constructor and read back through getters.
 * These are the installer name, update mode, installer configuration, publishing port, queue host
 * and two task-registration flags. As its IListenerPublisherConfiguration, it offers only the
 * publishing side: asking for a subscription port throws.
 */
using GarleVik.Configuration;
using GarleVik.Configuration.Installer;
using NorbeVo.Mode;

namespace NorbeVo.Configuration
{
    public class UpdaterConfiguration : AssemblyLogConfiguration, IListenerPublisherConfiguration
    {
        private readonly string _installerName;

        private readonly UpdateMode _updateMode;
        private readonly InstallerConfiguration _configurationJson;

        private uint _pubPort;
        private string _queueHost;

        private readonly bool _registerTask;
        private readonly bool _registerTasksIfNeeded;

        public UpdaterConfiguration(
                string installerName,
                UpdateMode updateMode,
                InstallerConfiguration configurationJson,
                uint pubPort,
                string queueHost,
                bool registerTask,
                bool registerTasksIfNeeded)
        {
            _installerName = installerName;
            _updateMode = updateMode;
            _configurationJson = configurationJson;
            _pubPort = pubPort;
            _queueHost = queueHost;
            _registerTask = registerTask;
            _registerTasksIfNeeded = registerTasksIfNeeded;
        }

        /// <summary>
        /// This shorter form leaves the port at 0, the queue host null and both task flags false.
        /// Callers built this way get those defaults from the matching getters.
        /// </summary>
        public UpdaterConfiguration(
                string installerName,
                UpdateMode updateMode,
                InstallerConfiguration configurationJson)
        {
            _installerName = installerName;
            _updateMode = updateMode;
            _configurationJson = configurationJson;
        }


        public UpdateMode GetUpdateMode()
        {
            return _updateMode;
        }

        public InstallerConfiguration GetConfiguration()
        {
            return _configurationJson;
        }

        public string GetInstallerName()
        {
            return _installerName;
        }

        public uint GetSubscriptionPort()
        {
            // Always throws NotSupportedException, so callers must not ask this configuration for
            // a subscription port.
            throw new System.NotSupportedException("The updater has no subscription port");
        }

        public uint GetPublishingPort()
        {
            return _pubPort;
        }

        public string GetQueueHost()
        {
            return _queueHost;
        }

        public bool GetRegisterTask()
        {
            return _registerTask;
        }

        public bool GetRegisterTaskIfNeeded()
        {
            return _registerTasksIfNeeded;
        }
    }
}
