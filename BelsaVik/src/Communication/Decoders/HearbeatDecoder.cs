using System.Globalization;
using BelsaVik.Package;
using GarleVik.Log;

namespace BelsaVik.Communication.Decoders;

/// <summary>
/// Reads heartbeat lines: Unix seconds in UTC, possibly fractional, each one handed to the
/// component's HearbeatProvider.
/// </summary>
public class HearbeatDecoder
{
    private readonly ILogger _logger;
    private readonly string _name;
    private readonly HearbeatProvider _heartbeat;

    public HearbeatDecoder(ILogger logger, string name, HearbeatProvider heartbeat)
    {
        _logger = logger;
        _name = name;
        _heartbeat = heartbeat;
    }

    public virtual void Decode(string message)
    {
        var timeStamp = DateTime.UnixEpoch.AddSeconds(double.Parse(message, CultureInfo.InvariantCulture));
        _heartbeat.Set(timeStamp);
        _logger.Debug($"Got heartbeat from {_name}, timestamp: {timeStamp}, message: {message}");
    }
}
