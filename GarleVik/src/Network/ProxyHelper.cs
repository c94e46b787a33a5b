using System.Net;
using Rebex.Net;

namespace GarleVik.Network;

/// <summary>
/// Reads the system proxy settings through .NET's default proxy.
/// </summary>
public static class ProxyHelper
{
    // A host that no bypass list names, to ask for the proxy in general.
    private const string AnyHost = "pelvator.proxy.check";

    public static bool ProxyEnabled()
    {
        return GetDefaultProxy(string.Empty) != null;
    }

    /// <summary>
    /// The system proxy for the host, or null when the host is reached directly.
    /// </summary>
    public static Proxy GetDefaultProxy(string host)
    {
        var target = new Uri("http://" + (string.IsNullOrEmpty(host) ? AnyHost : host));
        var proxy = WebRequest.GetSystemWebProxy();
        if (proxy.IsBypassed(target))
            return null;
        var proxyUri = proxy.GetProxy(target);
        if (proxyUri == null || proxyUri == target)
            return null;
        return new Proxy(ProxyType.HttpConnect, proxyUri.Host, proxyUri.Port);
    }

    public static void CheckProxy(HttpRequestCreator creator, string host)
    {
        creator.Proxy = GetDefaultProxy(host) ?? new Proxy();
    }

    public static string ExtractHost(string url)
    {
        return Uri.TryCreate(url, UriKind.Absolute, out var uri) ? uri.Host : string.Empty;
    }
}
