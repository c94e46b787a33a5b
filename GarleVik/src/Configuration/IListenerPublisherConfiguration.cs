namespace GarleVik.Configuration
{
    public interface IListenerPublisherConfiguration
    {
        uint GetPublishingPort();
        uint GetSubscriptionPort();
        string GetQueueHost();
    }
}
