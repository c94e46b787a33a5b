using GarleVik.Log;
using GarleVik.Network;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using TalvaNor.Configuration;
using TalvaNor.Database.Models;

namespace TalvaNor.Pusher;

/// <summary>
/// Collects the records of a Publish; Push ships them with the metadata in one gzip POST to the
/// health-monitoring endpoint. Records of a failed POST are dropped.
/// </summary>
public static class PusherSingleton
{
    private static List<PelvatorMetricDB> _records = new();

    public static void Save(PelvatorMetricDB record)
    {
        _records.Add(record);
    }

    public static bool Push(ILogger logger)
    {
        var records = _records;
        _records = new List<PelvatorMetricDB>();
        if (records.Count == 0)
        {
            return true;
        }

        var content = JsonConvert.SerializeObject(new { metadata = MetadataService.GetDefault, metrics = records },
            new StringEnumConverter());
        return RestCaller.Post(ConfigurationProvider.Get().VictoriaMetricEndpoint, MetadataService.GetDefault.userUuid,
            content, logger);
    }
}
