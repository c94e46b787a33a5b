using GarleVik.Log;
using GarleVik.Network;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using TalvaNor.Configuration;
using TalvaNor.Database.Models;

namespace TalvaNor.Pusher;

/// <summary>
/// Collects the saved records and ships them with the metadata in one gzip POST to the
/// health-monitoring endpoint. A Publish saves all its records at once, so they leave together a
/// second after the first. Records of a failed POST are dropped.
/// </summary>
public static class PusherSingleton
{
    private static readonly List<PelvatorMetricDB> _records = new();

    public static void Save(PelvatorMetricDB record)
    {
        lock (_records)
        {
            _records.Add(record);
            if (_records.Count == 1) Task.Delay(1000).ContinueWith(_ => Ship());
        }
    }

    private static void Ship()
    {
        PelvatorMetricDB[] records;
        lock (_records)
        {
            records = _records.ToArray();
            _records.Clear();
        }

        var content = JsonConvert.SerializeObject(new { metadata = MetadataService.GetDefault, metrics = records },
            new StringEnumConverter());
        RestCaller.Post(ConfigurationProvider.Get().VictoriaMetricEndpoint, MetadataService.GetDefault.userUuid,
            content, new PelvatorMainLogger());
    }
}
