using System.Net;
using GarleVik;
using GarleVik.KiotaModels.Models;
using GarleVik.Models;
using GarleVik.Network;
using Xunit;

namespace Program.Tests.GarleVik;

public class RestCallerTests
{
    [Fact]
    public void CallReturnsTheStatusAndTheBodyWithItsHeaders()
    {
        // The unknown field is ignored during deserialization, not treated as an error.
        using var server = new LoopbackServer(r => (200, "{\"logLevel\":\"WARN\",\"unknownField\":1}"));

        var status = RestCaller.Call<AgentParametersDto>(server.Url + "/api/agent/parameters/bob", out var parameters,
            new Dictionary<string, string> { { "user-name", "DOMAIN\\bob smith" }, { "host-name", "pc" } });

        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal(AgentParametersDto_logLevel.WARN, parameters.LogLevel);
        var request = server.Requests.Single();
        Assert.Equal("GET", request.Method);
        Assert.Equal("{raw}.<API_TOKEN>", request.Headers["Authorization"]);
        // Header values are percent-encoded: "\" becomes %5C and the space becomes %20.
        Assert.Equal("DOMAIN%5Cbob%20smith", request.Headers["user-name"]);
        Assert.Equal("pc", request.Headers["host-name"]);
    }

    [Fact]
    public void AnErrorStatusComesBackAsTheStatus()
    {
        using var server = new LoopbackServer(r => (500, ""));

        Assert.Equal(HttpStatusCode.InternalServerError, RestCaller.Call(server.Url + "/rest-proxy/api/agent/healthcheck", null));
        Assert.Equal(HttpStatusCode.InternalServerError, RestCaller.Call<AgentParametersDto>(server.Url + "/x", out _, null));
    }

    [Fact]
    public void PostsSendTheBodyPlainAndGzipped()
    {
        using var server = new LoopbackServer(r => (r.Path.EndsWith("rejected") ? 400 : 200, ""));

        Assert.True(RestCaller.Post(server.Url + "/api/agent/status", "{\"a\":\"é\"}", null));
        // This overload takes a user uuid, sends it as the user-uuid header, and gzips the body.
        Assert.True(RestCaller.Post(server.Url + "/rest-proxy/api/agent/hm", "uuid-1", "[1,2,3]", null));
        Assert.False(RestCaller.Post(server.Url + "/rejected", "{}", null));

        var requests = server.Requests.ToArray();
        Assert.Equal("{\"a\":\"é\"}", requests[0].Body);
        // A plain post has no Content-Encoding; host-name is added even when no headers are
        // passed.
        Assert.Null(requests[0].Headers["Content-Encoding"]);
        Assert.Equal(Environment.MachineName, requests[0].Headers["host-name"]);
        Assert.Equal("[1,2,3]", requests[1].Body);
        Assert.Equal("gzip", requests[1].Headers["Content-Encoding"]);
        Assert.Equal("uuid-1", requests[1].Headers["user-uuid"]);
        Assert.All(requests, r => Assert.Equal("POST", r.Method));
    }

    [Fact]
    public void PostToAServerThatIsDownIsFalse()
    {
        string url;
        // The server is disposed before the call, so the connection is refused; Post returns false
        // instead of throwing.
        using (var server = new LoopbackServer(r => (200, ""))) url = server.Url;

        Assert.False(RestCaller.Post(url + "/api/agent/status", "{}", null));
    }

    [Fact]
    public void ProxyFileIsWrittenReadAndDeleted()
    {
        JsonUtils.SimpleWrite(new PelvatorProxy("127.0.0.1", 3128));

        var proxy = JsonUtils.GetJsonObject<PelvatorProxy>();
        Assert.Equal(("127.0.0.1", 3128), (proxy.Ip, proxy.Port));

        JsonUtils.DeleteIfExist();
        // After deletion, the read gives an object with a null Ip, not a null object.
        Assert.Null(JsonUtils.GetJsonObject<PelvatorProxy>().Ip);
    }
}
