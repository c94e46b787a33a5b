using System.Runtime.InteropServices;
using GarleVik.Log;

namespace GarleVik.Session
{
    /// <summary>
    /// The users logged on to this machine's Windows sessions, as name and DOMAIN\name; refreshed by
    /// Update.
    /// </summary>
    public class Session
    {
        private readonly ILogger _logger;

        public List<string> ActiveUsers { get; private set; } = new();
        public List<string> ActiveUsersAndDomain { get; private set; } = new();

        public Session(ILogger logger)
        {
            _logger = logger;
        }

        public void Update()
        {
            var users = new List<string>();
            var usersAndDomain = new List<string>();
            foreach (var sessionId in Wts.SessionIds())
            {
                var (domain, name) = Wts.SessionUser(sessionId);
                var nameWithDomain = domain + "\\" + name;
                if (string.IsNullOrEmpty(name) || usersAndDomain.Contains(nameWithDomain))
                    continue;
                users.Add(name);
                usersAndDomain.Add(nameWithDomain);
            }

            ActiveUsers = users;
            ActiveUsersAndDomain = usersAndDomain;
            _logger.Debug("Session users: " + string.Join(", ", usersAndDomain));
        }
    }

    /// <summary>
    /// The user of this process's own Windows session, DOMAIN\name ("" when none).
    /// </summary>
    public static class ActiveUser
    {
        public static string UserName
        {
            get
            {
                var (domain, name) = Wts.SessionUser(Wts.CurrentSession);
                if (string.IsNullOrEmpty(name)) return string.Empty;
                return string.IsNullOrEmpty(domain) ? name : domain + "\\" + name;
            }
        }
    }

    /// <summary>
    /// The session enumeration of wtsapi32 on the local server.
    /// </summary>
    public static class Wts
    {
        internal const int CurrentSession = -1;
        private const int WTSUserName = 5;
        private const int WTSDomainName = 7;

        [StructLayout(LayoutKind.Sequential)]
        private struct WTS_SESSION_INFO
        {
            public int SessionId;
            public IntPtr pWinStationName;
            public int State;
        }

        [DllImport("wtsapi32.dll", SetLastError = true)]
        private static extern bool WTSEnumerateSessions(IntPtr hServer, int reserved, int version, out IntPtr ppSessionInfo, out int pCount);

        [DllImport("wtsapi32.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "WTSQuerySessionInformationW")]
        private static extern bool WTSQuerySessionInformation(IntPtr hServer, int sessionId, int wtsInfoClass, out IntPtr ppBuffer, out int pBytesReturned);

        [DllImport("wtsapi32.dll")]
        private static extern void WTSFreeMemory(IntPtr pMemory);

        internal static List<int> SessionIds()
        {
            var ids = new List<int>();
            if (!WTSEnumerateSessions(IntPtr.Zero, 0, 1, out var info, out var count))
                return ids;
            try
            {
                var size = Marshal.SizeOf<WTS_SESSION_INFO>();
                for (var i = 0; i < count; i++)
                    ids.Add(Marshal.PtrToStructure<WTS_SESSION_INFO>(info + i * size).SessionId);
            }
            finally
            {
                WTSFreeMemory(info);
            }
            return ids;
        }

        public static (string Domain, string Name) SessionUser(int sessionId)
        {
            return (Query(sessionId, WTSDomainName), Query(sessionId, WTSUserName));
        }

        private static string Query(int sessionId, int infoClass)
        {
            if (!WTSQuerySessionInformation(IntPtr.Zero, sessionId, infoClass, out var buffer, out _))
                return string.Empty;
            try
            {
                return Marshal.PtrToStringUni(buffer) ?? string.Empty;
            }
            finally
            {
                WTSFreeMemory(buffer);
            }
        }
    }
}
