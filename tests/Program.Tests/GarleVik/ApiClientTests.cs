using GarleVik.KiotaModels;
using GarleVik.KiotaModels.Models;
using Microsoft.Kiota.Abstractions.Authentication;
using Microsoft.Kiota.Http.HttpClientLibrary;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests.GarleVik;

public class ApiClientTests
{
    /// <summary>
    /// The base URL carries a "/config" prefix, so the paths asserted below show that request paths
    /// are appended to it.
    /// </summary>
    private static global::GarleVik.KiotaModels.ZenveRa NewClient(LoopbackServer server) =>
        new(new HttpClientRequestAdapter(new AnonymousAuthenticationProvider()) { BaseUrl = server.Url + "/config" });

    [Fact]
    public async Task GetsTheUsersParameters()
    {
        using var server = new LoopbackServer(r => (200, "{\"logLevel\":\"DEBUG\",\"workingMode\":\"VIDEO_SURVEILLANCE\",\"enableExtension\":true}"));

        // The user name becomes the last path segment.
        var parameters = await NewClient(server).Api.Agent.Parameters["bob"].GetAsync();

        Assert.Equal("/config/api/agent/parameters/bob", server.Requests.Single().Path);
        Assert.Equal(AgentParametersDto_logLevel.DEBUG, parameters.LogLevel);
        // The wire value VIDEO_SURVEILLANCE maps to the VideoSurvElance member.
        Assert.Equal(AgentParametersDto_workingMode.VideoSurvElance, parameters.WorkingMode);
        Assert.True(parameters.EnableExtension);
    }

    [Fact]
    public async Task PostsTheAgentStatus()
    {
        using var server = new LoopbackServer(r => (200, ""));
        var status = new AgentStatusRequest
        {
            AgentVersion = "1.2.3",
            UserName = "bob",
            Extensions = new List<AgentExtensionRequest> { new() { Browser = "chrome", Version = "4.5" } }
        };

        // The body is serialized with camel-case names (userName, agentVersion) and extensions as
        // an array.
        await NewClient(server).Api.Agent.Status.PostAsync(status);

        var request = server.Requests.Single();
        Assert.Equal(("POST", "/config/api/agent/status"), (request.Method, request.Path));
        var body = JObject.Parse(request.Body);
        Assert.Equal("bob", (string)body["userName"]);
        Assert.Equal("1.2.3", (string)body["agentVersion"]);
        Assert.Equal("4.5", (string)body["extensions"][0]["version"]);
    }
}
