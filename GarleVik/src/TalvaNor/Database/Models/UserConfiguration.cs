namespace TalvaNor.Database.Models;

/// <summary>
/// Holds a user name paired with that user's settings. Both fields are private and nothing here
/// reads or writes them.
/// </summary>
public class UserConfiguration
{
    private string user;

    private ConfigurationHM configuration;
}
