using Microsoft.Win32;

namespace NorbeVo.Registry
{
    public static class RegEdit
    {
        public static string? GetValue(object? regClass, string key)
        {
            using var registryKey = GetRegistryKey(regClass, key);
            return registryKey?.GetValue(String.Empty)?.ToString();
        }

        public static bool ContainsValue(object? regClass, string key, string value)
        {
            var val = GetValue(regClass, key);
            return val != null && val.Contains(value);
        }

        public static bool WriteValue(object? regClass, string key, string value)
        {
            using RegistryKey? registryKey = GetRegistryKey(regClass, key, true);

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
            using var existingKey = GetRegistryKey(regClass, key, true);
            if (existingKey != null) return false;
            (regClass as RegistryKey)?.CreateSubKey(key)?.Dispose();
            return true;

        }
    }
}
