using GarleVik.Log;
using GarleVik.Utils;

namespace NorbeVo.Users
{
    /// <summary>
    /// The users of the Windows sessions, read once; the same User objects are handed to the Updater.
    /// </summary>
    public class UsersMonitor
    {
        public IEnumerable<User> Users { get; }

        public UsersMonitor(IEnumerable<User> users)
        {
            Users = users;
        }

        public UsersMonitor(ILogger logger) : this(SessionUsers(logger))
        {
        }

        private static List<User> SessionUsers(ILogger logger)
        {
            var session = new GarleVik.Session.Session(logger);
            session.Update();
            return session.ActiveUsers.Select((name, i) => new User
            {
                UserName = name,
                UserNameWithDomain = session.ActiveUsersAndDomain[i],
                AppDataPath = Path.Combine(PathUtil.GetVolumenDriveForUsersCatalog(), name, "AppData")
            }).ToList();
        }
    }
}
