using BelsaVik.Notifications.Service;
using GarleVik.Log;
using Xunit;

namespace Program.Tests.BelsaVik;

public class NotificationServiceTests
{
    [Fact]
    public async Task FetchesTheUsersNotificationsThroughTheMemberId()
    {
        const string member = "3f2504e0-4f89-11d3-9a0c-0305e82c3301";
        // The member lookup answers with the uuid, and every other path gets the notification
        // list.
        using var server = new LoopbackServer(r => r.Path.StartsWith("/api/agent/organization-members/")
            ? (200, $"{{\"memberUuid\":\"{member}\"}}")
            : (200, "[{\"title\":\"Hi\",\"message\":\"Welcome\",\"level\":\"CONCIERGE\",\"createdDate\":\"2026-01-02T03:04:05Z\"}]"));
        var service = new NotificationService(new PelvatorMainLogger());
        service.SetUrls(server.Url, "", "");

        var notification = Assert.Single(await service.FetchNotifications("bob"));

        // The user name goes into the first path, and the uuid it returns goes into the second.
        Assert.Equal(new[] { "/api/agent/organization-members/ids/bob", "/api/agent/agent-notification/id/" + member }, server.Requests.Select(r => r.Path));
        // The level "CONCIERGE" maps to NotificationType.Concierge, and createdDate is read as
        // UTC.
        Assert.Equal(("Hi", "Welcome", NotificationType.Concierge), (notification.Title, notification.Message, notification.Type));
        Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc), notification.CreatedDate);
    }
}
