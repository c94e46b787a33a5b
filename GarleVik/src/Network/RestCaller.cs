/*
 * Sends HTTP GET and POST requests through a Rebex HttpRequestCreator that WebRequest.Create uses
 * once it is registered; the creator is built lazily by the first call to any public method. Each
 * request carries a JSON content type, gzip/deflate accept encoding and an Authorization header
 * made from Token. Before sending, each method chooses a proxy by the process's user account and
 * writes it onto the one shared creator, so the last call's proxy stays set. Call<T> parses a JSON
 * reply, Call returns only the status, and both Post overloads report true only for 200 and turn
 * any exception into a logged false.
 */
using System.Net;
using GarleVik.Log;
using Newtonsoft.Json;
using Rebex.Net;
using System.IO;
using GarleVik.Models;
using System.IO.Compression;


namespace GarleVik.Network;

public static class RestCaller
{

    private const string Token = "<API_TOKEN>"; 
    private const string HostName = "host-name";
    private const string AgentVersion = "agent-version";

    private static PelvatorProxy lastPelvatorProxy;
    /// <summary>
    /// Null until Init runs; every public method checks for null and calls Init first.
    /// </summary>
    private static HttpRequestCreator creator;
    private static void Init()
    {
        // The license key is set before the first Rebex object is created.
        Rebex.Licensing.Key = "<REBEX_LICENSE_KEY>";

        creator = new HttpRequestCreator();

        // Only TLS 1.2 and 1.3 are offered on secure connections.
        creator.Settings.SslAllowedVersions = TlsVersion.TLS12 | TlsVersion.TLS13;

        // After this, WebRequest.Create returns Rebex requests, which is why responses below can
        // be cast to Rebex's HttpResponse.
        creator.Register();
    }

    /// <summary>
    /// Sends a GET with a 2-second timeout and returns the status; obj keeps its default unless the
    /// status is 200. There is no catch here, so timeouts and network errors reach the caller,
    /// unlike in Post.
    /// </summary>
    public static HttpStatusCode Call<T>(string endpoint, out T obj, Dictionary<string, string>? customHeaders, ILogger? logger = null) 
    {
        if (creator == null)
        {
            Init();

        }

        // An out parameter must be assigned on every return path, including the early return for a
        // non-OK status.
        obj = default!; 
        
        var request = WebRequest.Create(new Uri(endpoint));
        request.Timeout = 2000;
        request.ContentType = "application/json";
        request.Headers.Add(HttpRequestHeader.AcceptEncoding, "gzip,deflate");
        // The header value is the literal "{raw}." followed by Token.
        request.Headers.Add(HttpRequestHeader.Authorization, "{raw}." + Token);
        // The pattern matches only a non-null dictionary with at least one entry.
        if (customHeaders is { Count: > 0 })
        {
           
            foreach (var customHeader in customHeaders)
            {
                // Values under any key containing "user-name" are percent-encoded, so a value "a
                // b" is sent as "a%20b" and spaces or non-ASCII characters stay valid in a header.
                if (customHeader.Key.Contains("user-name"))
                {
                    var escapedString =  Uri.EscapeDataString(customHeader.Value);
                    request.Headers.Add(customHeader.Key, escapedString);
                    continue;
                }
                request.Headers.Add(customHeader.Key, customHeader.Value);

            }



        }

        var machineName = Environment.MachineName;
        // Service or machine accounts (a user name containing the machine name or "SYSTEM") take
        // their proxy from the stored PelvatorProxy JSON. A null Ip there means a direct
        // connection. Interactive users go through ProxyHelper for the target host instead.
        if (Environment.UserName.Contains(machineName) || Environment.UserName.Contains("SYSTEM"))
        {
            var pelvatorProxy = JsonUtils.GetJsonObject<PelvatorProxy>();
            if (pelvatorProxy.Ip != null)
                creator.Proxy = new Rebex.Net.Proxy(ProxyType.HttpConnect, pelvatorProxy.Ip, pelvatorProxy.Port);
            else
                creator.Proxy = new Rebex.Net.Proxy();
        }
        else
        {
            var url = new Uri(endpoint);
            // Only the host part of the endpoint is passed on for the proxy decision.
            ProxyHelper.CheckProxy(creator, url.Host);
        }

        using var r = (HttpResponse)request.GetResponse();
        {
            var status = r.StatusCode;
          
                // Any status other than 200, such as 204, is logged and returned without reading
                // the body.
                if (HttpStatusCode.OK.Equals(status) == false)
                {
                    logger?.Error($"Invalid responce {status}");
                    return status;
                }

                using var reader = new StreamReader(r.GetResponseStream());
                var response = reader.ReadToEnd();
                // The complete response body is written to the Debug log together with the
                // endpoint.
                logger?.Debug($"Got from server:[endpoint={endpoint},response={response}]"); 
                // Null JSON values leave the target's properties at their defaults, and JSON
                // members with no matching property are skipped instead of raising an error.
                var settings = new JsonSerializerSettings()
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore,
                };

                // A body of the literal null yields null here; the ! only suppresses the
                // compiler's nullable warning.
                obj = JsonConvert.DeserializeObject<T>(response, settings)!;
                return status;
            
        }
      
    }

    /// <summary>
    /// Same header and proxy setup as Call&lt;T&gt;, but the body is never read and exceptions are
    /// not caught.
    /// </summary>
    public static HttpStatusCode Call(string endpoint, Dictionary<string, string>? customHeaders)
    {
        if (creator == null)
        {
            Init();
        }

        var request = WebRequest.Create(new Uri(endpoint));
        request.Timeout = 2000;
        request.ContentType = "application/json";
        request.Headers.Add(HttpRequestHeader.AcceptEncoding, "gzip,deflate");
        request.Headers.Add(HttpRequestHeader.Authorization, "{raw}." + Token);
        if (customHeaders is { Count: > 0 })
        {
            foreach (var customHeader in customHeaders)
            {
                if (customHeader.Key.Contains("user-name"))
                {
                    var escapedString =  Uri.EscapeDataString(customHeader.Value);
                    request.Headers.Add(customHeader.Key, escapedString);
                    continue;
                }
                request.Headers.Add(customHeader.Key, customHeader.Value);

            }
        }

        var machineName = Environment.MachineName;
        if (Environment.UserName.Contains(machineName) || Environment.UserName.Contains("SYSTEM"))
        {
            var pelvatorProxy = JsonUtils.GetJsonObject<PelvatorProxy>();
            if (pelvatorProxy.Ip != null)
                creator.Proxy = new Rebex.Net.Proxy(ProxyType.HttpConnect, pelvatorProxy.Ip, pelvatorProxy.Port);
            else
                creator.Proxy = new Rebex.Net.Proxy();
        }
        else
            ProxyHelper.CheckProxy(creator, ProxyHelper.ExtractHost(endpoint));

        using var r = (HttpResponse)request.GetResponse();
        {
            return r.StatusCode;
        }
    }

    /// <summary>
    /// Posts the content as uncompressed UTF-8 with a 10-second timeout, adding host-name and
    /// agent-version headers.
    /// </summary>
    public static bool Post(string endpoint, string content, ILogger? logger)
    {

        if (creator == null)
        {
            Init();
        }

        try
        {
            var request = WebRequest.Create(new Uri(endpoint));
            request.Timeout = 10000;
            request.ContentType = "application/json";
            request.Headers.Add(HttpRequestHeader.AcceptEncoding, "gzip,deflate");
            request.Headers.Add(HttpRequestHeader.Authorization, "{raw}." +  Token); 
            request.Headers.Add(HostName, Environment.MachineName ?? "");
            request.Headers.Add(AgentVersion, GetAgentVersion());
            
            var machineName =  Environment.MachineName;
            if (Environment.UserName.Contains(machineName) || Environment.UserName.Contains("SYSTEM"))
            {
                var pelvatorProxy = JsonUtils.GetJsonObject<PelvatorProxy>();
                if (pelvatorProxy.Ip != null)
                    creator.Proxy = new Rebex.Net.Proxy(ProxyType.HttpConnect, pelvatorProxy.Ip, pelvatorProxy.Port);
                else
                    creator.Proxy = new Rebex.Net.Proxy();
            }
            else
                ProxyHelper.CheckProxy(creator, ProxyHelper.ExtractHost(endpoint));

            request.Method = "POST";
            // ContentLength counts bytes, not characters: {"a":"é"} is 9 characters but 10 UTF-8
            // bytes.
            var payloadBytes = System.Text.Encoding.UTF8.GetBytes(content);
            request.ContentLength = payloadBytes.Length;
            var stream = request.GetRequestStream();
            stream.Write(payloadBytes, 0, payloadBytes.Length);
            stream.Close();
            using var r = (HttpResponse)request.GetResponse();
            var status = r.StatusCode;
            return HttpStatusCode.OK.Equals(status);
        }
        catch (Exception e)
        {
            logger?.Error("POST " + endpoint + " exception " + e.Message);
            return false;
        }

    }

    /// <summary>
    /// Like the other Post, but with a 15-second timeout, a user-uuid header, and a gzip-compressed
    /// body declared by Content-Encoding.
    /// </summary>
    public static bool Post(string endpoint, string userUuid, string content, ILogger? logger)
    {
        if (creator == null)
        {
            Init();
        }

        try
        {

            var request = WebRequest.Create(new Uri(endpoint));
            request.Timeout = 15000;
            request.ContentType = "application/json";
            request.Headers.Add(HttpRequestHeader.AcceptEncoding, "gzip,deflate");
            request.Headers.Add(HttpRequestHeader.Authorization, "{raw}." +  Token); 
            request.Headers.Add(HostName, Environment.MachineName ?? "");
            request.Headers.Add("user-uuid", userUuid);
            request.Headers.Add(AgentVersion, GetAgentVersion());
            request.Headers.Add(HttpRequestHeader.ContentEncoding, "gzip");
            
            var machineName =  Environment.MachineName;
            if (Environment.UserName.Contains(machineName) || Environment.UserName.Contains("SYSTEM")) 
            {
                var pelvatorProxy = JsonUtils.GetJsonObject<PelvatorProxy>();
                if (pelvatorProxy.Ip != null)
                    creator.Proxy = new Rebex.Net.Proxy(ProxyType.HttpConnect, pelvatorProxy.Ip, pelvatorProxy.Port);
                else
                    creator.Proxy = new Rebex.Net.Proxy();
            }
            else
                ProxyHelper.CheckProxy(creator, ProxyHelper.ExtractHost(endpoint));
            
            request.Method = "POST";
            var payloadBytes = System.Text.Encoding.UTF8.GetBytes(content);
            using (var ms = new MemoryStream())
            {
                // The GZipStream has to be disposed before ms.ToArray so that its final block and
                // trailer are flushed; reading earlier would give a truncated stream.
                using (var gZip = new GZipStream(ms, CompressionMode.Compress))
                {
                    gZip.Write(payloadBytes, 0, payloadBytes.Length);
                }
                payloadBytes = ms.ToArray();
            }
            
            // The length sent is the compressed size, not the size of the original text.
            request.ContentLength = payloadBytes.Length;
            var stream = request.GetRequestStream();
            stream.Write(payloadBytes, 0, payloadBytes.Length);
            stream.Close();
            using var r = (HttpResponse)request.GetResponse();
            var status = r.StatusCode;
            return HttpStatusCode.OK.Equals(status);
        }
        catch (Exception e)
        {
            logger?.Error("POST " + endpoint + " exception " + e.Message);
            return false;
        }

    }
    
    private static string GetAgentVersion()
    {
        try
        {
            return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString().Remove(System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString().LastIndexOf('.'));
        }
        catch (Exception e)
        {
            return "";
        }
    }
}
