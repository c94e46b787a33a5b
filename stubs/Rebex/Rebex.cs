// Stand-in for the licensed Rebex HTTP library (not used here). It offers only the members the
// agent calls and does the real work with .NET's own HttpClient and WebProxy.
using System.Net;
using System.Net.Http.Headers;
using System.Security.Authentication;

namespace Rebex
{
    /// <summary>
    /// In this stub the key is only stored and never checked. The Rebex library needs a valid key.
    /// </summary>
    public static class Licensing
    {
        public static string Key { get; set; }
    }
}

namespace Rebex.Net
{
    /// <summary>
    /// Only TLS 1.2 and 1.3 are defined here. The Rebex TlsVersion also has older protocol
    /// versions.
    /// </summary>
    [Flags]
    public enum TlsVersion
    {
        None = 0,
        TLS12 = 1,
        TLS13 = 2
    }

    public enum ProxyType
    {
        None,
        HttpConnect
    }

    public class Proxy
    {
        public Proxy()
        {
            ProxyType = ProxyType.None;
        }

        public Proxy(ProxyType proxyType, string host, int port)
        {
            ProxyType = proxyType;
            Host = host;
            Port = port;
        }

        public ProxyType ProxyType { get; set; }
        public string Host { get; set; }
        public int Port { get; set; }
    }

    public class HttpRequestSettings
    {
        public TlsVersion SslAllowedVersions { get; set; } = TlsVersion.TLS12 | TlsVersion.TLS13;
    }

    /// <summary>
    /// Once registered for http and https, WebRequest.Create returns this creator's requests.
    /// </summary>
    public class HttpRequestCreator : IWebRequestCreate
    {
        public HttpRequestSettings Settings { get; } = new HttpRequestSettings();
        public Proxy Proxy { get; set; } = new Proxy();

        public void Register()
        {
            WebRequest.RegisterPrefix("http://", this);
            WebRequest.RegisterPrefix("https://", this);
        }

        public WebRequest Create(Uri uri)
        {
            return new HttpRequest(this, uri);
        }
    }

    public class HttpRequest : WebRequest
    {
        private readonly HttpRequestCreator _creator;
        private readonly Uri _uri;
        private readonly MemoryStream _body = new MemoryStream();
        private WebHeaderCollection _headers = new WebHeaderCollection();

        internal HttpRequest(HttpRequestCreator creator, Uri uri)
        {
            _creator = creator;
            _uri = uri;
        }

        public override Uri RequestUri => _uri;
        public override string Method { get; set; } = "GET";
        public override int Timeout { get; set; } = 100000;
        public override string ContentType { get; set; }
        public override long ContentLength { get; set; }
        public override WebHeaderCollection Headers { get => _headers; set => _headers = value; }

        public override Stream GetRequestStream()
        {
            return new NonClosingStream(_body);
        }

        public override WebResponse GetResponse()
        {
            var handler = new HttpClientHandler
            {
                AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate,
                SslProtocols = ToSslProtocols(_creator.Settings.SslAllowedVersions)
            };
            var proxy = _creator.Proxy;
            if (proxy != null && proxy.ProxyType != ProxyType.None && !string.IsNullOrEmpty(proxy.Host))
                handler.Proxy = new WebProxy(proxy.Host, proxy.Port);
            else
                handler.UseProxy = false;

            using var client = new HttpClient(handler) { Timeout = TimeSpan.FromMilliseconds(Timeout) };
            using var message = new HttpRequestMessage(new HttpMethod(Method), _uri);
            if (Method != "GET" && Method != "HEAD")
            {
                message.Content = new ByteArrayContent(_body.ToArray());
                if (ContentType != null)
                    message.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(ContentType);
            }
            foreach (string name in _headers)
            {
                var value = _headers[name];
                if (!message.Headers.TryAddWithoutValidation(name, value))
                    message.Content?.Headers.TryAddWithoutValidation(name, value);
            }

            using var response = client.Send(message);
            var content = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
            return new HttpResponse(response.StatusCode, content);
        }

        private static SslProtocols ToSslProtocols(TlsVersion versions)
        {
            var protocols = SslProtocols.None;
            if (versions.HasFlag(TlsVersion.TLS12)) protocols |= SslProtocols.Tls12;
            if (versions.HasFlag(TlsVersion.TLS13)) protocols |= SslProtocols.Tls13;
            return protocols;
        }

        private class NonClosingStream(Stream inner) : Stream
        {
            public override bool CanRead => false;
            public override bool CanSeek => false;
            public override bool CanWrite => true;
            public override long Length => inner.Length;
            public override long Position { get => inner.Position; set => throw new NotSupportedException(); }
            public override void Flush() { }
            public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
            public override void SetLength(long value) => throw new NotSupportedException();
            public override void Write(byte[] buffer, int offset, int count) => inner.Write(buffer, offset, count);
        }
    }

    /// <summary>
    /// The whole response; an HTTP error status comes back here, not as an exception.
    /// </summary>
    public class HttpResponse : WebResponse
    {
        private readonly byte[] _content;

        internal HttpResponse(HttpStatusCode statusCode, byte[] content)
        {
            StatusCode = statusCode;
            _content = content;
        }

        public HttpStatusCode StatusCode { get; }

        public override long ContentLength => _content.Length;

        public override Stream GetResponseStream()
        {
            return new MemoryStream(_content, false);
        }
    }
}
