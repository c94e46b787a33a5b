/*
 * Holds a proxy host and port mapped to the JSON keys "Ip" and "Port"; the empty constructor
 * leaves Ip null and Port 0.
 */
using GarleVik.KiotaModels.Models;
using Newtonsoft.Json;

namespace GarleVik.Models;

public class PelvatorProxy
{
    [JsonProperty("Ip")]
    public string Ip { get; set; }
    [JsonProperty("Port")]
    public int Port { get; set; }

    public PelvatorProxy(string ip, int port)
    {
        this.Ip = ip;
        this.Port = port;
    }

    public PelvatorProxy()
    {
    }
}
