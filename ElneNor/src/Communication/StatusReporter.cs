using GarleVik.KiotaModels.Models;
using GarleVik.Log;
using GarleVik.Network;
using Microsoft.Kiota.Serialization.Json;

namespace ElneNor.Communication;

/// <summary>
/// Posts the agent's status to the server's /api/agent/status.
/// </summary>
public class StatusReporter
{
    private const string StatusEndpoint = "/api/agent/status";
    private readonly string _serverUrl;

    public StatusReporter(string serverUrl)
    {
        _serverUrl = serverUrl;
    }

    public bool Send(AgentStatusRequest status, ILogger logger)
    {
        using var writer = new JsonSerializationWriter();
        writer.WriteObjectValue(null, status);
        using var reader = new StreamReader(writer.GetSerializedContent());
        return RestCaller.Post(_serverUrl + StatusEndpoint, reader.ReadToEnd(), logger);
    }
}
