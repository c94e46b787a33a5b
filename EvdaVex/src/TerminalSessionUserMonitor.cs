using GarleVik.Log;
using GarleVik.Session;

namespace EvdaVex
{
    /// <summary>
    /// The users of the active Windows sessions, through GarleVik's session enumeration.
    /// </summary>
    public class TerminalSessionUserMonitor
    {
        private readonly ILogger _logger;

        public TerminalSessionUserMonitor(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// DOMAIN\name of each session user.
        /// </summary>
        public IEnumerable<string> GetActiveSessionUsers()
        {
            var session = new Session(_logger);
            session.Update();
            return session.ActiveUsersAndDomain;
        }
    }
}
