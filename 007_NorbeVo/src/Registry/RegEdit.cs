using Microsoft.Win32;

namespace NorbeVo.Registry
{
    public static class RegEdit
    {
        public static string? GetValue(object? regClass, string key)
        {
            return GetRegistryKey(regClass, key)?.GetValue(String.Empty).ToString();
        }

        public static bool ContainsValue(object? regClass, string key, string value)
        {
            var val = GetValue(regClass, key);
            return val != null && val.Contains(value);
        }

        public static bool WriteValue(object? regClass, string key, string value)
        {
            RegistryKey? registryKey = GetRegistryKey(regClass, key, true);

            if (registryKey == null)
            {
                return false;
            }

            registryKey.SetValue(String.Empty, value);
            return true;
        }

        private static RegistryKey? GetRegistryKey(object? regClass, string key, bool writeable = false)
        {
            if (regClass.GetType() != typeof(RegistryKey))
            {
                throw new ArgumentException($"{regClass.GetType()} is not a RegistryKey type");
            }

            return (regClass as RegistryKey)?.OpenSubKey(key, writeable);
        }

        public static bool CreateKey(object? regClass, string key)
        {
            if (GetRegistryKey(regClass, key, true) != null) return false;
            (regClass as RegistryKey)?.CreateSubKey(key);
            return true;

        }
    }
}
