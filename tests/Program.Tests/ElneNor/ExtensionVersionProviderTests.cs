using System.Text.Json.Nodes;
using ElneNor.Communication;
using ElneNor.Extensions;
using GarleVik.Log;
using Xunit;

namespace Program.Tests.ElneNor;

/// <summary>
/// Builds a throwaway user profile with Chrome, Edge and Firefox extension data, then checks the
/// one status POST that results.
/// </summary>
public class ExtensionVersionProviderTests
{
    [Fact]
    public void SendStatusPostsTheExtensionVersionsFoundInTheUsersProfiles()
    {
        // A fresh user name per run, so profile folders left by earlier runs under UsersFolder are
        // never read again.
        var user = "user" + Guid.NewGuid().ToString("N")[..8];
        var appData = Path.Combine(TestEnvironment.UsersFolder, user, "AppData");
        // Version folders carry a "_0" suffix; the reported version drops it: "2025.3.101_0" is
        // sent as "2025.3.101".
        Directory.CreateDirectory(Path.Combine(appData, "Local", "Google", "Chrome", "User Data", "Default", "Extensions", "mfjhecbpfpgaamljbngeepkpalfddabc", "2025.3.101_0"));
        Directory.CreateDirectory(Path.Combine(appData, "Local", "Google", "Chrome", "User Data", "Default", "Extensions", "otherextension", "1.0_0"));
        Directory.CreateDirectory(Path.Combine(appData, "Local", "Google", "Chrome", "User Data", "Default", "Extensions", "fifdpgingncolpddcbbopecgbclcggbp", "2025.3.50_0"));
        Directory.CreateDirectory(Path.Combine(appData, "Local", "Microsoft", "Edge", "User Data", "Profile 1", "Extensions", "manadnkdekhhfjhdkgmhnpeknbanccgn", "2025.3.100_0"));
        var firefoxProfile = Path.Combine(appData, "Roaming", "Mozilla", "Firefox", "Profiles", "abc.default-release");
        Directory.CreateDirectory(firefoxProfile);
        File.WriteAllText(Path.Combine(firefoxProfile, "extensions.json"),
            "{\"addons\":[{\"id\":\"other@mozilla.org\",\"version\":\"9\"},{\"id\":\"pelvator@pelvator.ai\",\"version\":\"2025.3.99\"}]}");
        using var server = new LoopbackServer(r => (200, ""));

        new ExtensionVersionProvider(new StatusReporter(server.Url), new PelvatorMainLogger())
            .SendStatus(new List<string> { user }, new List<string> { "PC\\" + user });

        var request = server.Requests.Single();
        Assert.Equal("POST", request.Method);
        Assert.Equal("/api/agent/status", request.Path);
        var body = JsonNode.Parse(request.Body)!;
        Assert.Equal("PC\\" + user, (string)body["userName"]!);
        Assert.False(string.IsNullOrEmpty((string)body["agentVersion"]!));
        var extensions = body["extensions"]!.AsArray().Select(e => $"{e!["browser"]} {e["extensionId"]} {e["version"]}");
        // Assert.Equal compares in order, so this sequence is part of the expected result.
        Assert.Equal(new[]
        {
            "chrome mfjhecbpfpgaamljbngeepkpalfddabc 2025.3.101",
            "chrome fifdpgingncolpddcbbopecgbclcggbp 2025.3.50",
            "edge manadnkdekhhfjhdkgmhnpeknbanccgn 2025.3.100",
            "firefox pelvator@pelvator.ai 2025.3.99"
        }, extensions);
    }
}
