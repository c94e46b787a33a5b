using Microsoft.Win32;
using System.Security.Principal;
using System.Text.Json;
using GarleVik;
using GarleVik.Log;
using GarleVik.Utils;
using NorbeVo.Users;

namespace NorbeVo.Registry
{
    public class PluginInstaller
    {
        private static ILogger logger;

        private static string valueDataChrome = "mfjhecbpfpgaamljbngeepkpalfddabc;https://clients2.google.com/service/update2/crx";
        private static string valueForGpo = PathUtil.GetVolumenDriveForUsersCatalog();
        private static string valueDataEdge = "manadnkdekhhfjhdkgmhnpeknbanccgn;https://edge.microsoft.com/extensionwebstorebase/v1/crx";
        private static string valueDataChromeGPOOffline = $"fifdpgingncolpddcbbopecgbclcggbp;file:///c:/users/public/pelvatorCache/extension_manifest_chrome.xml";
        private static string valueDataEdgeGPOOffline = $"nnpemnmfnmjjpcgijeokhodabcfjoank;file:///c:/users/public/pelvatorCache/extension_manifest_edge.xml";
        private static string registryKeyPathChrome = @"Software\Policies\Google\Chrome\ExtensionInstallForcelist";
        private static string registryKeyPathEdge = @"Software\Policies\Microsoft\Edge\ExtensionInstallForcelist";
        private static string ExtensionId = "mfjhecbpfpgaamljbngeepkpalfddabc";
        private static string EdgeExtensionId = "manadnkdekhhfjhdkgmhnpeknbanccgn";
        private static string FirefoxExtensionId = "pelvator@pelvator.ai";
        private static string PathToWorkdir = String.Empty;

        public static void Init(ILogger log)
        {
            logger = log;
            PathToWorkdir = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..\\..\\"));
            EnsureManifestFileExists((valueForGpo + "\\Public\\pelvatorCache"), "extension_manifest_chrome.xml", logger);
            EnsureManifestFileExists((valueForGpo + "\\Public\\pelvatorCache"), "extension_manifest_edge.xml", logger);        }

        private static void EnsureManifestFileExists(string folderPath, string fileName, ILogger log)
        {
            string manifestFilePath = Path.Combine(folderPath, fileName);

            try
            {
                // Проверяем наличие папки
                if (!Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                    if (log != null) log.Info($"Create folder: {folderPath}");
                }

                // Проверяем наличие файла
                if (!File.Exists(manifestFilePath))
                {
                    if (fileName.Contains("chrome"))
                        File.WriteAllText(manifestFilePath,FileValueUtils.xmlChromeValue);
                    else
                    {
                        File.WriteAllText(manifestFilePath,FileValueUtils.xmlEdgeValue);
                    }

                    if (log != null) log.Info($"Created file: {manifestFilePath}");
                }
                else
                {
                    if (log != null) log.Info($"File exists: {manifestFilePath}");
                }
            }
            catch (Exception e)
            {
                if (log != null) log.Error($"{e}");
            }
        }
        

        public static void InstallHostPlugin(BrowserEnum browserEnum)
        {
            if (browserEnum == BrowserEnum.Chrome)
            {
                AddPluginToRegistry(PathToWorkdir, logger);
            }
            if (browserEnum == BrowserEnum.Edge)
            {
                AddEdgePluginToRegistry(PathToWorkdir, logger);
            }
            if (browserEnum == BrowserEnum.Firefox)
            {
                AddFirefoxPluginToRegistry(PathToWorkdir, logger);
            }
        }

        public static void UninstallHostPlugin(BrowserEnum browserEnum)
        {
            if (browserEnum == BrowserEnum.Chrome)
            {
                RemovePluginFromRegistry(ExtensionId, logger);
            }
            if (browserEnum == BrowserEnum.Edge)
            {
                RemoveEdgePluginFromRegistry(EdgeExtensionId, logger);
            }

            if (browserEnum == BrowserEnum.Firefox)
            {
                RemoveFirefoxPluginFromRegistry(PathToWorkdir, FirefoxExtensionId, logger);
            }
        }
        
        public static void InstallUserPlugin(BrowserEnum browserEnum, string user, bool isGPO)
        {
            Install(user, browserEnum, isGPO);
        }

        public static void InstallGPOOfflinePlugin(BrowserEnum browserEnum, string user,bool isGPO)
        {
            Install(user, browserEnum, isGPO);
        }
        
        public static void UninstallUserPlugin(BrowserEnum browserEnum, string user, List<User> users)
        {
            Uninstall(user, browserEnum, users, false);
        }

        public static void UninstallGPOOfflinePlugin(BrowserEnum browserEnum, string user, List<User> users)
        {
            Uninstall(user, browserEnum, users, true);
        }

        private static void Uninstall(string user, BrowserEnum browserEnum, List<User> users, bool isGpo)
        {
            string sid = GetUserSid(user);

            if (browserEnum == BrowserEnum.Chrome && !string.IsNullOrEmpty(sid))
            {
                if(!isGpo)
                    RemoveValueFromRegistry(sid, valueDataChrome, registryKeyPathChrome);
                else
                    RemoveValueFromRegistry(sid, valueDataChromeGPOOffline, registryKeyPathChrome);
            }

            if (browserEnum == BrowserEnum.Edge && !string.IsNullOrEmpty(sid))
            {
                if(!isGpo)
                    RemoveValueFromRegistry(sid, valueDataEdge, registryKeyPathEdge);
                else
                    RemoveValueFromRegistry(sid, valueDataEdgeGPOOffline, registryKeyPathEdge);
            }
            
            if (browserEnum == BrowserEnum.Firefox)
            {
                RemoveFirefoxExtensionFromUser(users);
            }
        }

        private static void RemoveFirefoxExtensionFromUser(List<User> users)
        {
            foreach (User user in users)
            {
                string profilesPath = Path.Combine(user.AppDataPath, @"Roaming\Mozilla\Firefox\profiles.ini");
                string firefoxRoot = Path.Combine(user.AppDataPath, @"Roaming\Mozilla\Firefox");
                string extensionID = "pelvator@pelvator.ai"; // ID расширения

                if (!File.Exists(profilesPath))
                {
                    logger.Debug($"profiles.ini not found for user {user}. Unable to locate Firefox profiles.");
                    continue;
                }

                foreach (var profile in GetFirefoxProfiles(profilesPath,firefoxRoot))
                {
                    RemoveExtensionFromProfile(profile, extensionID);
                }

                logger.Debug($"Extension removal process completed for user {user}.");
            }
        }

        private static List<string> GetFirefoxProfiles(string profilesIniPath, string firefoxRoot) {
            var profiles = new List<string>();

            var lines = File.ReadAllLines(profilesIniPath);

            bool isRelative = true;

            foreach (var rawLine in lines)
            {
                var line = rawLine.Trim();

                if (line.StartsWith("IsRelative=", StringComparison.OrdinalIgnoreCase))
                {
                    isRelative = line.Trim().EndsWith("1");
                }
                else if (line.StartsWith("Path=", StringComparison.OrdinalIgnoreCase))
                {
                    var pathValue = line.Split('=')[1].Trim().Replace("/", "\\");
                    string fullPath = isRelative
                        ? Path.Combine(firefoxRoot, pathValue)
                        : pathValue;

                    if (Directory.Exists(fullPath))
                    {
                        profiles.Add(fullPath);
                    }
                }
            }

            return profiles;
        }

        private static void RemoveExtensionFromProfile(string profilePath, string extensionId)
        {
            string extensionsJsonPath = Path.Combine(profilePath, "extensions.json");
            string extensionsFolderPath = Path.Combine(profilePath, "extensions");

            if (!File.Exists(extensionsJsonPath))
            {
                logger.Debug($"No extensions.json found in {profilePath}. Skipping...");
                return;
            }

            try
            {
                // Загружаем и редактируем extensions.json
                string jsonText = File.ReadAllText(extensionsJsonPath);
                using JsonDocument json = JsonDocument.Parse(jsonText);
                var root = json.RootElement;

                if (!root.TryGetProperty("addons", out var addonsProp))
                {
                    logger.Debug($"No addons found in {profilePath}. Skipping...");
                    return;
                }

                var updatedAddons = new List<JsonElement>();
                bool found = false;
                foreach (var addon in addonsProp.EnumerateArray())
                {
                    if (addon.TryGetProperty("id", out var idProp) && idProp.GetString() == extensionId)
                    {
                        found = true; // Пропускаем нужный ID расширения
                        continue;
                    }
                    updatedAddons.Add(addon);
                }

                if (!found)
                {
                    logger.Debug($"Extension {extensionId} not found in {profilePath}. Skipping...");
                    return;
                }

                // Записываем изменённый JSON
                var updatedJson = JsonSerializer.Serialize(new { addons = updatedAddons }, new JsonSerializerOptions { WriteIndented = true });
                File.WriteAllText(extensionsJsonPath, updatedJson);
                logger.Debug($"Removed {extensionId} from {extensionsJsonPath}");

                // Удаляем файл .xpi (если есть)
                string xpiPath = Path.Combine(extensionsFolderPath, $"{extensionId}.xpi");
                if (File.Exists(xpiPath))
                {
                    File.Delete(xpiPath);
                    logger.Debug($"Deleted {xpiPath}");
                }
            }
            catch (Exception ex)
            {
                logger.Error($"Error processing {profilePath}: {ex.Message}");
            }
        }
        private static void Install(string user, BrowserEnum browserEnum, bool isGpo)
        {
            string sid = GetUserSid(user);

            if (browserEnum == BrowserEnum.Chrome && !string.IsNullOrEmpty(sid))
            {
                if(!isGpo)
                    InstallChromiumBase(sid, valueDataChrome, registryKeyPathChrome);
                else 
                    InstallChromiumBase(sid, valueDataChromeGPOOffline, registryKeyPathChrome);
            }

            if (browserEnum == BrowserEnum.Edge && !string.IsNullOrEmpty(sid))
            {
                if(!isGpo)
                    InstallChromiumBase(sid, valueDataEdge, registryKeyPathEdge);
                else
                    InstallChromiumBase(sid, valueDataEdgeGPOOffline, registryKeyPathEdge);
            }
        }

        private static void InstallChromiumBase(string userSID, string valueData, string registryKeyPath)
        {
            RegistryKey userSubKey = Microsoft.Win32.Registry.Users;
            foreach (string s in userSubKey.GetSubKeyNames())
            {
                if (!userSID.Equals(s)) continue;

                RegistryKey registryKey = userSubKey.OpenSubKey(s + "\\" + registryKeyPath, true);

                if(registryKey == null)
                    registryKey = userSubKey.CreateSubKey(s + "\\" + registryKeyPath, true);
                
                using (registryKey)
                if (registryKey != null)
                {
                    var values = new Dictionary<int, string>();

                    // Заполнение словаря
                    foreach (var valueName in registryKey.GetValueNames())
                    {
                        var valueContent = registryKey.GetValue(valueName).ToString();

                        // Преобразуем имя значения в число и добавляем в словарь
                        if (int.TryParse(valueName, out int valueIndex))
                        {
                            values[valueIndex] = valueContent;
                        }
                    }

                    if (!values.ContainsValue(valueData))
                    {
                        int freeKeyName = 1;
                        while (values.ContainsKey(freeKeyName))
                        {
                            freeKeyName++;
                        }

                        logger?.Info($"Add new value : '{freeKeyName}'...");
                        registryKey.SetValue(freeKeyName.ToString(), valueData, RegistryValueKind.String);
                        if(logger != null) logger.Info($"Added Value: {freeKeyName} - {valueData} for key {registryKey.Name}");
                    }
                }
            }
        }

        private static void RemoveValueFromRegistry(string userSID, string valueData, string registryKeyPath)
        {
            RegistryKey userSubKey = Microsoft.Win32.Registry.Users;
            foreach (string s in userSubKey.GetSubKeyNames())
            {
                if (!userSID.Equals(s)) continue;

                using RegistryKey registryKey = userSubKey.OpenSubKey(s + "\\" + registryKeyPath, true);

                if (registryKey != null)
                {
                    var values = new Dictionary<int, string>();

                    // Заполнение словаря
                    foreach (var valueName in registryKey.GetValueNames())
                    {
                        var valueContent = registryKey.GetValue(valueName).ToString();

                        // Преобразуем имя значения в число и добавляем в словарь
                        if (int.TryParse(valueName, out int valueIndex))
                        {
                            values[valueIndex] = valueContent;
                        }
                    }

                    foreach (KeyValuePair<int, string> keyValue in values)
                    {
                        if (keyValue.Value != valueData) continue;
                        registryKey.DeleteValue(keyValue.Key.ToString());
                        logger?.Info($"Removed Value: {keyValue.Key} - {keyValue.Value}");
                        return;
                    }
                    logger?.Info("No value to remove");
                }
                
            }
        }

        private static string GetUserSid(string user)
        {
            try
            {
                NTAccount ntAccount = new NTAccount(user);
                SecurityIdentifier sid = (SecurityIdentifier)ntAccount.Translate(typeof(SecurityIdentifier));
                return sid.Value;
            }
            catch (Exception e)
            {
                logger?.Error($"Issue with get User SID by {user} exception: {e.Message}");
            }

            try
            {
                logger?.Info("trying to get another way SID");
                var sid = UserUtils.GetUserSIDDomain(user);
                logger?.Info($"Sid {sid} for user {user}");
                return sid;
            }
            catch (Exception e)
            {
                logger?.Error($"Issue with userUtils get user SID domain get User SID by {user} exception: {e.Message}");
            }

            return string.Empty;
        }

        private static void AddPluginToRegistry(string workdir, ILogger logger)
        {
            try
            {
                string id = ExtensionId;
                string path = workdir + @"\Plugins\PELVATOR-ai.crx";
                string version = "2025.3.101";

                string registryPath = $@"SOFTWARE\Wow6432Node\Google\Chrome\Extensions\{id}";

                using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(registryPath))
                {
                    key?.SetValue("path", path, RegistryValueKind.String);
                    key?.SetValue("version", version, RegistryValueKind.String);
                }
                logger.Info("Success plugin register.");

            }
            catch (Exception e)
            {
                logger.Error($"Issue for registry plugin  {e.Message} , and stack {e.StackTrace}");
            }
        }

        private static void AddEdgePluginToRegistry(string workdir, ILogger logger)
        {
            try
            {
                string path = workdir + @"\Plugins\PELVATOR-ai-edge.crx";
                string version = "2025.3.101";

                string registryPath = $@"SOFTWARE\Wow6432Node\Microsoft\Edge\Extensions\{EdgeExtensionId}";

                using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(registryPath))
                {
                    key?.SetValue("path", path, RegistryValueKind.String);
                    key?.SetValue("version", version, RegistryValueKind.String);
                }
                
                logger.Info("Success plugin register.");
            }
            catch (Exception e)
            {
                logger.Error($"Issue for registry plugin  {e.Message} , and stack {e.StackTrace}");
            }
        }

        private static void AddFirefoxPluginToRegistry(string workdir, ILogger logger)
{
    string installKey = @"SOFTWARE\Policies\Mozilla\Firefox\Extensions\Install";
    string xpiValue = workdir + "Plugins\\PELVATOR-ai-firefox.xpi"; // значение, которое нужно добавить

    try
    {
        using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(installKey, true))
        {
            if (key == null)
            {
                logger.Debug("Failed to create or open registry key.");
                return;
            }

            // Проверяем существующие значения
            foreach (var valueName in key.GetValueNames())
            {
                var existingValue = key.GetValue(valueName)?.ToString();
                if (existingValue != null && existingValue.Equals(xpiValue, StringComparison.OrdinalIgnoreCase))
                {
                    logger.Info("PELVATOR-ai-firefox.xpi is already present in the registry. Skipping addition.");
                    return; // Если значение уже есть, больше ничего не делаем
                }
            }

            // Определяем следующий доступный числовой ключ
            int nextKeyIndex = 1;
            while (key.GetValue(nextKeyIndex.ToString()) != null)
            {
                nextKeyIndex++;
            }

            // Устанавливаем значение
            key.SetValue(nextKeyIndex.ToString(), xpiValue, RegistryValueKind.String);
            logger.Info($"Added registry value: {nextKeyIndex} -> {xpiValue}");
        }
    }
    catch (Exception ex)
    {
        logger.Error("Error modifying registry: " + ex.Message);
    }
}

        private static void RemovePluginFromRegistry(string extensionId, ILogger logger)
        {
            try
            {
                string registryPath = $@"SOFTWARE\Wow6432Node\Google\Chrome\Extensions\{extensionId}";
                Microsoft.Win32.Registry.LocalMachine.DeleteSubKey(registryPath);
                logger.Info("Success plugin removed from registry.");
            }
            catch (Exception e)
            {
                logger.Error($"Issue removing plugin from registry: {e.Message}, StackTrace: {e.StackTrace}");
            }
        }

        private static void RemoveEdgePluginFromRegistry(string extensionId, ILogger logger)
        {
            try
            {
                string registryPath = $@"SOFTWARE\Wow6432Node\Microsoft\Edge\Extensions\{extensionId}";
                Microsoft.Win32.Registry.LocalMachine.DeleteSubKey(registryPath);
                logger.Info("Success plugin removed from registry.");
            }
            catch (Exception e)
            {
                logger.Error($"Issue removing plugin from registry: {e.Message}, StackTrace: {e.StackTrace}");
            }
        }

        private static void RemoveFirefoxPluginFromRegistry(string workdir, string extensionId, ILogger logger)
        {
            string installKey = @"SOFTWARE\Policies\Mozilla\Firefox\Extensions\Install";
            string xpiValue = workdir + @"Plugins\PELVATOR-ai-firefox.xpi";
            try
            {
                using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(installKey, true))
                {
                    if (key == null)
                    {
                        logger.Debug("Registry key does not exist. Nothing to remove.");
                        return;
                    }

                    string[] valueNames = key.GetValueNames();
                    bool xpiRemoved = false;

                    // Проверяем существующие значения
                    foreach (var valueName in valueNames)
                    {
                        var existingValue = key.GetValue(valueName)?.ToString();
                        if (existingValue != null && existingValue.Equals(xpiValue, StringComparison.OrdinalIgnoreCase))
                        {
                            key.DeleteValue(valueName);
                            xpiRemoved = true;
                            logger.Info($"Removed registry entry: {valueName} -> {xpiValue}");
                            break;
                        }
                    }

                    if (!xpiRemoved)
                    {
                        logger.Info("No matching registry entry found for Firefox");
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error("Error modifying registry: " + ex.Message);
            }
            try
            {
                string registryPath = $@"SOFTWARE\Wow6432Node\Mozilla\NativeMessagingHosts\{extensionId}";
                Microsoft.Win32.Registry.LocalMachine.DeleteSubKey(registryPath);
                logger.Info("Success plugin removed from registry.");
            }
            catch (Exception e)
            {
                logger.Error($"Issue removing plugin from registry: {e.Message}, StackTrace: {e.StackTrace}");
            }
        }
    }
}
