using Microsoft.Win32;

namespace GarleVik.Utils
{
    public static class UserUtils
    {
        private const string ProfileList = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList";

        /// <summary>
        /// The SID of DOMAIN\user (or user) from the profile list: the profile whose folder is named
        /// after the user ("user" or "user.DOMAIN"); "" when there is none.
        /// </summary>
        public static string GetUserSIDDomain(string userWithDomain)
        {
            var parts = userWithDomain.Split('\\');
            var user = parts.Last();
            var domain = parts.Length > 1 ? parts[0] : string.Empty;

            using var profiles = Registry.LocalMachine.OpenSubKey(ProfileList);
            var candidates = new List<string>();
            foreach (var sid in profiles.GetSubKeyNames())
            {
                using var profile = profiles.OpenSubKey(sid);
                var folder = Path.GetFileName(profile?.GetValue("ProfileImagePath") as string ?? string.Empty);
                if (folder.Equals(user + "." + domain, StringComparison.OrdinalIgnoreCase))
                    return sid;
                if (folder.Equals(user, StringComparison.OrdinalIgnoreCase))
                    candidates.Add(sid);
            }

            return candidates.FirstOrDefault() ?? string.Empty;
        }
    }
}
