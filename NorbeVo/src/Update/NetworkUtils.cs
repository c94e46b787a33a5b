using System.Net;
using GarleVik.Configuration.RuntimeConfiguration;
using GarleVik.KiotaModels.Models;
using GarleVik.Log;
using GarleVik.Network;

namespace NorbeVo.Update;

/// <summary>
/// The updater's calls to the admin server: installer info, installer download and promtail
/// settings.
/// </summary>
public class NetworkUtils
{
    private static readonly HttpClient HttpClient = new();
    private readonly string _adminUrl;
    private readonly ILogger _logger;

    public NetworkUtils(string adminUrl, ILogger logger, UpdateConfiguration config)
    {
        _adminUrl = adminUrl;
        _logger = logger;
    }

    /// <summary>
    /// GET {adminUrl}/api/agent/installers/{user}; null when the server gives none.
    /// </summary>
    public AgentInstallerDto FetchClientInfo(string userName)
    {
        try
        {
            var status = RestCaller.Call($"{_adminUrl}/api/agent/installers/{userName}", out AgentInstallerDto installer, Headers(userName), _logger);
            return status == HttpStatusCode.OK ? installer : null;
        }
        catch (Exception e)
        {
            _logger.Error("FetchClientInfo " + e.Message);
            return null;
        }
    }

    /// <summary>
    /// Saves url into dir under the url's file name and returns that name.
    /// </summary>
    public string Download(string dir, string url)
    {
        var name = Path.GetFileName(new Uri(url).LocalPath);
        using var response = HttpClient.GetAsync(url, HttpCompletionOption.ResponseHeadersRead).GetAwaiter().GetResult();
        response.EnsureSuccessStatusCode();
        using (var file = File.Create(Path.Combine(dir, name)))
        {
            response.Content.CopyToAsync(file).GetAwaiter().GetResult();
        }
        _logger.Info($"Downloaded {url} to {dir}");
        return name;
    }

    /// <summary>
    /// GET {adminUrl}/api/agent/promtail-settings/{user}?hashCode=N; null when nothing new.
    /// </summary>
    public PromtailSettings FetchPromtailSettings(string userName, string hashCode)
    {
        var query = string.IsNullOrEmpty(hashCode) ? "" : "?hashCode=" + Uri.EscapeDataString(hashCode);
        var status = RestCaller.Call($"{_adminUrl}/api/agent/promtail-settings/{userName}{query}", out PromtailSettings settings, Headers(userName), _logger);
        return status == HttpStatusCode.OK ? settings : null;
    }

    private static Dictionary<string, string> Headers(string userName)
    {
        return new Dictionary<string, string>
        {
            { "host-name", Environment.MachineName },
            { "user-name", userName }
        };
    }
}
