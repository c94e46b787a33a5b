/*
 * Supplies the supervisor's settings from a RuntimeConfigurationProvider built from the
 * command-line config path and overrides for the runtime-admin space. It exposes the
 * configuration, network settings, broker ports and logger hookup.
 */
using System.Diagnostics.CodeAnalysis;
using GarleVik.Configuration;
using GarleVik.Configuration.RuntimeConfiguration;
using ILogger = GarleVik.Log.ILogger;

namespace BelsaVik.Configuration;

[SuppressMessage("Performance", "CA1822:Mark members as static",
    Justification = "Static not compatible with Dependency Injection")]
public class SupervisorConfiguration(SupervisorCmdArgs args)
    : AssemblyLogConfiguration, IListenerPublisherConfiguration
{
    private readonly RuntimeConfigurationProvider _configuration = new(args.ConfigPath, args.OverwriteConfigItems, null,
        AppSpace.RuntimeAdmin);

    public Config Config => _configuration.RuntimeConfiguration;
    /// <summary>
    /// Evaluated on every access, so callers get whatever the provider returns at that moment.
    /// </summary>
    public Network network => _configuration.StaticNetworkConfiguration(AppSpace.RuntimeAdmin);

    public RuntimeConfigurationProvider Runtime => _configuration;

    public uint GetPublishingPort()
    {
        return _configuration.PublisherPort;
    }

    public uint GetSubscriptionPort()
    {
        return _configuration.SubscriberPort;
    }

    public string GetQueueHost()
    {
        // Loopback, the same address Broker binds its sockets to.
        return "127.0.0.1";
    }

    public void SetLogger(ILogger logger)
    {
        _configuration.SetLogger(logger);
    }
}
