/*
 * Logs, at debug level, the Firefox policy and preference state that is visible on the machine.
 * The entry method runs three passes in order. The first dumps the Firefox policy registry values
 * from the current-user and local-machine hives, plus any distribution policies.json, and flags
 * forced extensions and enabled disable or block policies. The second reports whether a policy key
 * exists at all. The third prints every prefs.js line from each given user's Firefox profiles.
 * Errors are caught per hive, per policies.json file, per pass and per user loop, and are only
 * logged; nothing is returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using GarleVik.Log;
using Microsoft.Win32;

internal class FirefoxGPOCheck
{
    private readonly ILogger _logger;
    /// <summary>
    /// Static initializers run in textual order, so this field is set before usersFolderPath reads
    /// it.
    /// </summary>
    private static string userProfilePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory);
    /// <summary>
    /// Goes two levels up from the common desktop: with C:\Users\Public\Desktop this gives
    /// C:\Users, the root under which user folders are looked up by name.
    /// </summary>
    private static string usersFolderPath = Directory.GetParent(Directory.GetParent(userProfilePath)?.FullName)?.FullName;

    public FirefoxGPOCheck(ILogger logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// A null users list throws inside CheckFirefoxPreferences' try and is only logged there.
    /// </summary>
    public void CheckGpoForFirefoxExtensions(List<string> users, List<string> usersWithDomains)
    {
     
        _logger.Debug("Starting Firefox GPO Check...");

        try
        {
            // The passes run in sequence. An exception that escapes one of them skips the
            // remaining passes, and the completion message is still logged.
            CheckFirefoxGpoPolicies();      // Registry and policies.json
            CheckFirefoxManaged();          // Corporate/Managed Mode
            CheckFirefoxPreferences(users); // User preferences (prefs.js)
        }
        catch (Exception ex)
        {
            _logger.Error(ex.Message);
        }

        _logger.Debug("Firefox GPO Check Completed.");
    }

    private void CheckFirefoxGpoPolicies()
    {
        _logger.Debug("=== Checking Firefox GPO Policies ===");

        string[] registryPaths = new[]
        {
            @"Software\Policies\Mozilla\Firefox"
        };

        foreach (string path in registryPaths)
        {
            // HKCU here is the hive of the account running this process, not the hive of the users
            // passed in.
            foreach (var hive in new[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                try
                {
                    using var key = hive.OpenSubKey(path);
                    string hiveName = hive == Registry.CurrentUser ? "HKCU" : "HKLM";

                    if (key != null)
                    {
                        _logger.Debug($"Registry: {hiveName}\\{path}");

                        // Lists only the values directly on the Firefox key; subkeys are not
                        // walked.
                        foreach (string valueName in key.GetValueNames())
                        {
                            object value = key.GetValue(valueName);
                            _logger.Debug($"  {valueName}: {value}");
                        }
                    }
                    else
                    {
                        _logger.Debug($"No registry Firefox policies found at {hiveName}\\{path}");
                    }
                }
                catch (Exception ex)
                {
                    _logger.Error($"Error reading {path} from registry: {ex.Message}");
                }
            }
        }

        string[] policyFilePaths = new[]
        {
            @"C:\Program Files\Mozilla Firefox\distribution\policies.json",
            @"C:\Program Files (x86)\Mozilla Firefox\distribution\policies.json"
        };

        foreach (string policyFilePath in policyFilePaths)
        {
            try
            {
                if (!File.Exists(policyFilePath))
                {
                    _logger.Debug($"policies.json not found at {policyFilePath}");
                    continue;
                }

                _logger.Debug($"Found Firefox policies.json at {policyFilePath}");

                string jsonContent = File.ReadAllText(policyFilePath);
                // Only the top-level "policies" object is read; a file without it, or with a JSON
                // null there, is skipped.
                var jsonNode = JsonNode.Parse(jsonContent)?["policies"];

                if (jsonNode == null)
                {
                    _logger.Debug("No 'policies' object found in policies.json");
                    continue;
                }

                // AsObject throws when "policies" is not an object, and the catch then abandons
                // this file.
                foreach (var policy in jsonNode.AsObject())
                {
                    string key = policy.Key;
                    JsonNode value = policy.Value;

                    _logger.Debug($"Policy: {key}");

                    // Check if it's an object with more depth (like ExtensionSettings)
                    if (key == "ExtensionSettings")
                    {
                        // When ExtensionSettings is not an object, the continue is skipped and the
                        // value falls through to the generic logging below.
                        if (value is JsonObject subPolicies)
                        {
                            foreach (var extPolicy in subPolicies)
                            {
                                _logger.Debug($"  Extension ID: {extPolicy.Key}");

                                if (extPolicy.Value is JsonObject details)
                                {
                                    foreach (var detail in details)
                                    {
                                        _logger.Debug($"    {detail.Key}: {detail.Value}");

                                        if (detail.Key == "installation_mode")
                                        {
                                            // Case-insensitive substring match, so
                                            // "force_installed" is flagged.
                                            if (detail.Value?.ToString().IndexOf("force", StringComparison.OrdinalIgnoreCase) >= 0)
                                            {
                                                _logger.Debug("    >> FORCED EXTENSION INSTALLED <<");
                                            }
                                        }
                                    }
                                }
                            }
                            continue; // Done with this policy
                        }
                    }

                    // Handle simple top-level policies
                    string valueStr = value?.ToJsonString() ?? "null";
                    _logger.Debug($"  Value: {valueStr}");

                    // Log restrictive policies
                    if (key.IndexOf("Disable", StringComparison.OrdinalIgnoreCase) >= 0 ||
                        key.IndexOf("Block", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // Flags a policy only when its key contains Disable or Block and its value
                        // is JSON true; for example, DisableTelemetry: true is flagged, while
                        // false or an object value is not.
                        if (value?.ToString().Equals("true", StringComparison.OrdinalIgnoreCase) == true)
                        {
                            _logger.Debug("  >> RESTRICTIVE POLICY ENABLED <<");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Error($"Error reading policies.json: {ex.Message}");
            }
        }

        _logger.Debug("=== Firefox GPO Policy Check Complete ===");
    }

    private void CheckFirefoxManaged()
    {
        try
        {
            // Check Local Machine + Current User policies
            bool isManagedLocalMachine = Registry.LocalMachine.OpenSubKey(@"Software\Policies\Mozilla\Firefox") != null;
            bool isManagedCurrentUser = Registry.CurrentUser.OpenSubKey(@"Software\Policies\Mozilla\Firefox") != null;

            // Only the presence of the policy key in either hive counts; its values are not
            // inspected.
            if (isManagedLocalMachine || isManagedCurrentUser)
            {
                _logger.Debug("Firefox is MANAGED by an organization!");
            }
            else
            {
                _logger.Debug("Firefox is NOT managed by an organization.");
            }
        }
        catch (Exception ex)
        {
            _logger.Error(ex.Message);
        }
    }

    private void CheckFirefoxPreferences(List<string> users)
    {
        try
        {
            // The try wraps the whole loop, so an error on one user stops the remaining users from
            // being checked.
            foreach (string userName in users)
            {
                // The folder is found only by joining the user name to usersFolderPath, e.g.
                // C:\Users\<user>\AppData\Roaming\Mozilla\Firefox\Profiles.
                string basePath = $"{usersFolderPath}\\{userName}\\AppData\\Roaming\\Mozilla\\Firefox\\Profiles";
                _logger.Debug($"Searching for profiles in: {basePath}");

                if (Directory.Exists(basePath))
                {
                    // Every subdirectory is treated as a profile, whether or not it contains
                    // prefs.js.
                    foreach (var profileDir in Directory.GetDirectories(basePath))
                    {
                        string prefsPath = Path.Combine(profileDir, "prefs.js");
                        CheckPrefsJs(prefsPath, Path.GetFileName(profileDir));
                    }
                }
                else
                {
                    _logger.Debug("No Firefox profile directory found.");
                }
            }
        }
        catch (Exception ex)
        {
            _logger.Error(ex.Message);
        }
    }

    private void CheckPrefsJs(string prefsFilePath, string profileName)
    {
        try
        {
            if (File.Exists(prefsFilePath))
            {
                _logger.Debug($"[{profileName} prefs.js]:");

                // Reads the file lazily and logs each line verbatim as its own debug entry.
                foreach (string line in File.ReadLines(prefsFilePath))
                {
                    _logger.Debug(line);
                }
            }
            else
            {
                _logger.Debug($"[{profileName} prefs.js Not Found]");
            }
        }
        catch (Exception ex)
        {
            _logger.Error(ex.Message);
        }
    }
}
