/*
 * Records the installed version as JSON under a given directory, together with an optional marker
 * file and a timestamp file, and loads it back. It also checks installed parts. The processor's
 * build number is read from a MANIFEST.MF under the processor folder and turned into a number.
 * Executable product versions are compared either with a given string or with each other. Load
 * returns null when no record exists, so callers must handle that case.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using GarleVik.Log;
using Newtonsoft.Json;

namespace NorbeVo.Configuration.VersionInstalled
{
    public class VersionInstalled
    {
        /// <summary>
        /// These names start with a backslash and are joined to a directory by plain concatenation,
        /// so directory paths are expected without a trailing separator.
        /// </summary>
        private static readonly string FileName = "\\version_installed.json";
        private static readonly string AgentUpdatedFile = "\\agentUpdated";
        private static readonly string AgentUpdatedDateFile = "\\agentUpdatedDate";

        private static readonly string ProcessorPelvatorApplication = "\\processor\\pelvator-processor";

        [JsonProperty("version")]
        public string Version { get; set; }

        public void Store(string path, bool sendNotification)
        {
            // Creates the directory and any missing parents, and does nothing if it already
            // exists.
            Directory.CreateDirectory(path);

            var contents = JsonConvert.SerializeObject(this);
            File.WriteAllText(path + FileName, contents);

            if (sendNotification)
            {
                // The empty marker file is made only when a notification is asked for. File.Create
                // truncates an existing one, and the stream is closed at once so later writers are
                // not blocked.
                var fileCreated = File.Create(path + AgentUpdatedFile);
                fileCreated.Close();
            }

            // The date file is written on every Store, holding the current local time formatted as
            // yyyy.MM.dd HH:mm.
            var dateFileCreated = File.Create(path + AgentUpdatedDateFile);
            dateFileCreated.Close();
            var dateTimeNow = DateTime.Now.ToString("yyyy.MM.dd HH:mm");
            File.WriteAllText(path + AgentUpdatedDateFile, dateTimeNow);
        }

        public static VersionInstalled Load(string path)
        {
            var filePath = path + FileName;

            if (!File.Exists(filePath))
            {
                return null;
            }

            return JsonConvert.DeserializeObject<VersionInstalled>(File.ReadAllText(filePath));
        }


        /// <summary>
        /// Gives false only when a found build number cannot be parsed as an integer; otherwise it
        /// compares the parsed number with version. If no manifest or Build-Number line exists,
        /// parsing reports success and leaves 0, so only a version of 0 matches.
        /// </summary>
        public bool VerifyProcessorVersion(string zenveRaPath, int version)
        {
            var procVersionParsed = 0;

            if (!ParseBuildNumberFromManifest(ref procVersionParsed, zenveRaPath))
            {
                return false;
            }

            return procVersionParsed.Equals(version);
        }

        private static bool ParseBuildNumberFromManifest(ref int procVersionParsed, string zenveRaPath)
        {
            // Searches the whole processor tree and takes the first MANIFEST.MF found. If the
            // processor folder is missing, GetFiles throws, and nothing here catches it.
            var processorManifestPath = Directory
                .GetFiles(zenveRaPath + ProcessorPelvatorApplication, "MANIFEST.MF", SearchOption.AllDirectories)
                .FirstOrDefault();

            if (!string.IsNullOrEmpty(processorManifestPath))
            {
                // parse version from manifest
                var manifestFile = File.ReadAllLines(processorManifestPath ?? string.Empty);
                // SingleOrDefault throws if the manifest holds more than one line starting with
                // Build-Number.
                var buildNumber = manifestFile
                    .SingleOrDefault(l =>
                        l.StartsWith("Build-Number")) ?? string.Empty;

                if (!string.IsNullOrEmpty(buildNumber))
                {
                    // Keeps the text after the last colon. Any leading space stays, and
                    // int.TryParse's default style accepts it.
                    var version = buildNumber.Split(':').Last();

                    // Each part is padded to two digits and the parts are joined. For example,
                    // 3.2.15 gives 03, 02 and 15, so 030215 parses to 30215, and 1.4 gives 010400,
                    // which is 10400. A part of three or more digits is not shortened.
                    if (version.Split('.').Length > 1)
                    {
                        var major = version.Split('.')[0];
                        var minor = version.Split('.')[1];
                        var build = version.Split('.').Length > 2 ? version.Split('.')[2] : null;

                        if (minor == null)
                        {
                            minor = "00";
                        }

                        if (build == null)
                        {
                            build = "00";
                        }

                        if (major.Length == 1)
                        {
                            major = "0" + major;
                        }

                        if (minor.Length == 1)
                        {
                            minor = "0" + minor;
                        }

                        if (build.Length == 1)
                        {
                            build = "0" + build;
                        }

                        version = major + minor + build;
                    }
                    else
                    {
                        // A version with no dot gets four zeros for the two missing parts, so 7
                        // becomes 70000.
                        version = version + "0000";
                    }

                    if (!int.TryParse(version, out procVersionParsed))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Drops the dots from the executable's product version and tests whether the given text
        /// appears anywhere in it. For example, 1.2.3 becomes 123, which matches a given 23 as well
        /// as 123. A mismatch is logged at Info. Any exception, including a null product version or
        /// a missing file, is logged and yields false.
        /// </summary>
        public static bool VerifyExeVersion(ILogger logger, string exePath, string version)
        {
            try
            {
                var fileVersionInfo = FileVersionInfo.GetVersionInfo(exePath);
                var fileVersion = fileVersionInfo.ProductVersion;
                fileVersion = RemoveDotsFromVersionInfo(fileVersion);

                if (!fileVersion.Contains(version))
                {
                    logger.Info($"{exePath} version mismatch, parsed: {fileVersion}, provided {version}");
                }

                return fileVersion.Contains(version);
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message ?? "");
                return false;
            }
        }

        /// <summary>
        /// Compares the two product versions exactly. If the first has none, the result is true
        /// whatever the second holds. Errors are logged and give false.
        /// </summary>
        public static bool VerifyExeVersionTwoExe(ILogger logger, string exePath1, string exePath2)
        {
            try
            {
                var fileVersionInfo1 = FileVersionInfo.GetVersionInfo(exePath1);
                var fileVersionInfo2 = FileVersionInfo.GetVersionInfo(exePath2);


                var fileVersion1 = fileVersionInfo1.ProductVersion;
                var fileVersion2 = fileVersionInfo2.ProductVersion;

                if (fileVersion1 != null && !fileVersion1.Equals(fileVersion2))
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message ?? "");
                return false;
            }
        }

        private static string RemoveDotsFromVersionInfo(string fileVersion)
        {
            return fileVersion.Replace(".", "");
        }
    }
}
