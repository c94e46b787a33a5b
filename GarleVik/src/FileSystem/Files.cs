/*
 * Static helpers for recursive file search, deletion, copying, checksum checks and text or YAML
 * edits. The search methods walk directories by recursion and sleep one millisecond between
 * subdirectories to ease CPU load. Most of them catch exceptions, so an unreadable folder simply
 * contributes nothing. The Remove methods build a list with a matching search and pass it to the
 * private Remove, which returns an empty message on success, so each one returns true exactly when
 * that message is empty. Installer cleanup selects files by a name prefix and an extension, and
 * checksums are compared as lowercase hex MD5 strings.
 */
using GarleVik.Log;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using YamlDotNet.RepresentationModel;

namespace GarleVik.FileSystem;

public static class Files
{
    /// <summary>
    /// Returns the files under root whose name equals filename exactly, which is case-sensitive. If
    /// root itself cannot be listed, result stays null and RemoveWithName reports that. A
    /// subdirectory that fails returns null or a partial list, and the null-conditional check skips
    /// a null.
    /// </summary>
    public static List<string> GetWithName(string root, string filename)
    {
        List<string> result = null;
        try
        {
            result = Directory.GetFiles(root).Where(file => Path.GetFileName(file).Equals(filename)).ToList();

            foreach (var directory in Directory.GetDirectories(root))
            {
                var list = GetWithName(directory, filename);
                if (list?.Count > 0) result.AddRange(list);
                Thread.Sleep(1); // offload CPU so system does not hang 
            }
        }
        catch (Exception)
        {
        }

        return result;
    }

    /// <summary>
    /// Skips any subdirectory whose full path contains an ignored string as a substring; for
    /// example, ignoring "bin" also skips "C:\cabinet". Files directly in root are not filtered. On
    /// failure this returns the list gathered so far instead of null.
    /// </summary>
    public static List<string> GetWithName(string root, List<string> ignoredFolders, string filename)
    {
        var result = new List<string>();

        try
        {
            var dirs = Directory.GetDirectories(root).ToList();
            foreach (var ignoredFolder in ignoredFolders)
            {
                dirs.RemoveAll(f => f.Contains(ignoredFolder));
                Thread.Sleep(1); // offload CPU so system does not hang 
            }

            result = Directory.GetFiles(root).Where(file => Path.GetFileName(file).Equals(filename)).ToList();

            foreach (var directory in dirs)
            {
                result.AddRange(GetWithName(directory, ignoredFolders, filename));
                Thread.Sleep(1); // offload CPU so system does not hang 
            }
        }
        catch (Exception)
        {
            return result;
        }

        return result;
    }

    /// <summary>
    /// Collects the files whose lowercased full path ends with pattern, recursively. A failure
    /// inside one subdirectory's call is dropped, and the walk continues with the next sibling.
    /// </summary>
    public static List<string> GetWithPattern(string root, string pattern)
    {
        var result = GetWithPatternFlat(root, pattern);

        foreach (var directory in Directory.GetDirectories(root))
        {
            try
            {
                result.AddRange(GetWithPattern(directory, pattern));
            }
            catch (Exception)
            {
            }

            Thread.Sleep(1); // offload CPU so system does not hang
        }


        return result;
    }

    /// <summary>
    /// Unlike GetWithName, the ignored strings also filter the paths of files already found.
    /// Passing lowCpuUtilization as false removes the one-millisecond pause between subdirectories.
    /// </summary>
    public static List<string> GetWithPattern(string root, List<string> ignoredFolders, string pattern,
        bool lowCpuUtilization = true)
    {
        var result = GetWithPatternFlat(root, pattern);

        var dirs = Directory.GetDirectories(root).ToList();
        foreach (var ignoredFolder in ignoredFolders)
        {
            result.RemoveAll(f => f.Contains(ignoredFolder));
            dirs.RemoveAll(f => f.Contains(ignoredFolder));
        }

        foreach (var directory in dirs)
        {
            try
            {
                result.AddRange(GetWithPattern(directory, ignoredFolders, pattern, lowCpuUtilization));
            }
            catch (Exception)
            {
            }

            if (lowCpuUtilization) Thread.Sleep(1); // offload CPU so system does not hang 
        }

        return result;
    }

    /// <summary>
    /// Non-recursive: only root's own files are checked. The file path is lowercased before
    /// EndsWith but pattern is not, so pattern must be lowercase to match; for example, ".log"
    /// matches "A.LOG".
    /// </summary>
    public static List<string> GetWithPatternFlat(string root, string pattern)
    {
        var result = new List<string>();
        try
        {
            result = Directory.GetFiles(root).Where(file => file.ToLower().EndsWith(pattern)).ToList();
        }
        catch (Exception)
        {
        }

        return result;
    }

    /// <summary>
    /// Matches by extension. Each extension is normalized to a leading dot plus lowercase, so
    /// "report.TXT" becomes ".txt", which must appear in patterns exactly. A file without an
    /// extension normalizes to ".".
    /// </summary>
    public static List<string> GetWithPattern(string root, List<string> patterns)
    {
        var result = new List<string>();
        try
        {
            result = Directory.GetFiles(root).Where(file =>
            {
                var normalized = "." + Path.GetExtension(file).TrimStart('.').ToLowerInvariant();
                return patterns.Contains(normalized);
            }).ToList();

            foreach (var directory in Directory.GetDirectories(root))
            {
                result.AddRange(GetWithPattern(directory, patterns));
                Thread.Sleep(1);
            }
        }
        catch (Exception)
        {
        }

        return result;
    }

    /// <summary>
    /// Runs the extension search over each root in turn and concatenates the results, so
    /// overlapping roots produce duplicate entries.
    /// </summary>
    public static List<string> GetWithPattern(List<string> paths, List<string> patters)
    {
        var result = new List<string>();

        foreach (var root in paths)
        {
            result.AddRange(GetWithPattern(root, patters));
            Thread.Sleep(1); // offload CPU so system does not hang
        }

        return result;
    }

    public static List<string> GetWithPattern(List<string> paths, string pattern)
    {
        var result = new List<string>();

        foreach (var root in paths)
        {
            result.AddRange(GetWithPattern(root, pattern));
            Thread.Sleep(1); // offload CPU so system does not hang
        }

        return result;
    }

    /// <summary>
    /// Searches only the top level of each root. Each exception message is appended to error
    /// followed by a newline, and the remaining roots are still searched.
    /// </summary>
    public static List<string> GetWithPatternFlat(List<string> paths, string pattern, out string error)
    {
        var result = new List<string>();
        error = string.Empty;

        foreach (var root in paths)
            try
            {
                result.AddRange(GetWithPatternFlat(root, pattern));
                Thread.Sleep(1); // offload CPU so system does not hang
            }
            catch (Exception e)
            {
                error = error + e.Message + "\n";
            }

        return result;
    }

    public static bool RemoveWithName(string path, string name, out string errorMsg)
    {
        var list = GetWithName(path, name);

        // A null list means root could not be listed, and it becomes a "Cannot list" message
        // instead of a delete attempt.
        errorMsg = list == null ? "Cannot list " + path : Remove(list);

        return string.IsNullOrEmpty(errorMsg);
    }

    public static bool RemoveWithName(string path, List<string> ignoredFolders, string name, out string errorMsg)
    {
        var list = GetWithName(path, ignoredFolders, name);

        errorMsg = Remove(list);

        return string.IsNullOrEmpty(errorMsg);
    }

    public static bool RemoveWithPattern(string path, string pattern, out string errorMsg)
    {
        var list = GetWithPattern(path, pattern);

        errorMsg = Remove(list);

        return string.IsNullOrEmpty(errorMsg);
    }

    public static bool RemoveWithPattern(string path, List<string> patterns, out string errorMsg)
    {
        var list = GetWithPattern(path, patterns);

        errorMsg = Remove(list);

        return string.IsNullOrEmpty(errorMsg);
    }

    public static bool RemoveWithPattern(string[] paths, List<string> patterns, out string errorMsg)
    {
        var list = GetWithPattern(paths.ToList(), patterns);

        errorMsg = Remove(list);

        return string.IsNullOrEmpty(errorMsg);
    }

    /// <summary>
    /// Deletes either a whole directory with its contents or a single file, depending on the
    /// Directory attribute. A missing path throws from GetAttributes, so the method returns false
    /// with that message.
    /// </summary>
    public static bool RemoveTree(string path, out string error)
    {
        error = string.Empty;
        try
        {
            if ((File.GetAttributes(path) & FileAttributes.Directory) == FileAttributes.Directory)
                Microsoft.VisualBasic.FileIO.FileSystem.DeleteDirectory(path, Microsoft.VisualBasic.FileIO.DeleteDirectoryOption.DeleteAllContents);
            else
                File.Delete(path);

            return true;
        }
        catch (Exception e)
        {
            error = e.Message;
            return false;
        }
    }

    /// <summary>
    /// Deletes only the files directly in ParentDir whose name contains the installer prefix and
    /// whose extension contains extension as a substring. The first failure stops the loop and sets
    /// errorMsg.
    /// </summary>
    public static void RemoveInstallerFiles(string ParentDir, out string errorMsg, string extension)
    {
        errorMsg = string.Empty;

        try
        {
            var di = new DirectoryInfo(ParentDir);

            foreach (var file in di.GetFiles())
                if (file.Name.Contains("Pelvator_") && file.Extension.Contains(extension))
                    file.Delete();
        }
        catch (Exception e)
        {
            errorMsg = "Error while removing installers: " + e.Message;
        }
    }

    /// <summary>
    /// Keeps the newest numberOfInstallersToLeave installer files and deletes the rest, together
    /// with any sibling folder named after each deleted file without its extension, such as folder
    /// setup_1 for setup_1.msi. Each folder or file deletion that fails is ignored on its own, and
    /// a limit of zero or less deletes them all. logger must be non-null.
    /// </summary>
    public static void LeaveLastInstallerFiles(string dir, int numberOfInstallersToLeave, ILogger logger, string extension)
    {
        try
        {
            var di = new DirectoryInfo(dir);

            // Ordering by creation time, newest first, means the counter reaches the limit only
            // after the newest files have been kept.
            var filessOrdered = di.GetFiles().OrderByDescending(file => file.CreationTime);

            var number = 0;

            foreach (var file in filessOrdered)
                if (file.Name.Contains("Pelvator_")
                    && file.Extension.Contains(extension)
                    && number < numberOfInstallersToLeave)
                {
                    number++;
                    logger.Debug("Installer left " + file.Name);
                }
                else if (file.Name.Contains("Pelvator_") && file.Extension.Contains(extension) &&
                         number >= numberOfInstallersToLeave)
                {
                    var folder = new DirectoryInfo(file.DirectoryName +
                                                   "\\" + Path.GetFileNameWithoutExtension(file.FullName));

                    logger.Debug("Installer delete " + file.Name);
                    logger.Debug("Installer folder delete " + folder.Name);

                    try
                    {
                        Directory.Delete(folder.FullName, true);
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        file.Delete();
                    }
                    catch (Exception)
                    {
                    }
                }
        }
        catch (Exception e)
        {
            logger.Error("Error while removing installers from " + dir + ": " + e.Message);
        }
    }

    /// <summary>
    /// An empty checksum skips verification and counts as equal. The path is dest concatenated
    /// directly with the URL's last segment, so dest needs a trailing separator. Equals is ordinal,
    /// so checksum must be lowercase hex.
    /// </summary>
    public static bool IsChecksumEqual(string dest, string url, string checksum, out string errorMsg)
    {
        errorMsg = string.Empty;
        try
        {
            if (string.IsNullOrEmpty(checksum))
                return true;

            var fileName = Path.GetFileName(url);
            var path = dest + fileName;
            return checksum.Equals(CalculateChecksum(path));
        }
        catch (Exception ex)
        {
            errorMsg = "File Checksum calculation error " + ex.Message;
            return false;
        }
    }

    /// <summary>
    /// Returns the file's 16-byte MD5 digest as 32 lowercase hex characters.
    /// </summary>
    public static string CalculateChecksum(string installerPath)
    {
        using var md5 = MD5.Create();
        using var stream = File.OpenRead(installerPath);
        // Calculate the MD5 hash of the file
        var hash = md5.ComputeHash(stream);

        // Convert the hash to a hexadecimal string
        return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
    }

    /// <summary>
    /// Deletes each listed file that still exists and returns the message of the first failure,
    /// which also stops the loop. An empty list, or one where every delete succeeds, returns an
    /// empty string.
    /// </summary>
    private static string Remove(List<string> files)
    {
        foreach (var file in files)
            if (File.Exists(file))
                try
                {
                    File.Delete(file);
                }
                catch (Exception e)
                {
                    return e.Message;
                }

        return string.Empty;
    }

    /// <summary>
    /// Copies source into target recursively and overwrites existing files. Paths that are equal
    /// ignoring case return at once, so a folder is never copied onto itself. A file that fails to
    /// copy is logged when a logger is given and then skipped. Directory errors propagate to the
    /// caller.
    /// </summary>
    public static void CopyAll(DirectoryInfo source, DirectoryInfo target, ILogger? logger = null)
    {
        if (source.FullName.ToLower() == target.FullName.ToLower())
        {
            return;
        }

        // Check if the target directory exists, if not, create it.
        if (!Directory.Exists(target.FullName)) Directory.CreateDirectory(target.FullName);
        
        foreach (var fileInfo in source.GetFiles())
        {
            try
            {
                fileInfo.CopyTo(Path.Combine(target.ToString(), fileInfo.Name), true);
            }
            catch (Exception e)
            {
                if (logger != null)
                {
                    logger.Error("Cannot copy file " + fileInfo.Name + ": " + e.Message);
                }
            }
        }

        // Copy each subdirectory using recursion.
        foreach (var directoryInfo in source.GetDirectories())
        {
            // CreateSubdirectory returns the existing subfolder when one is present, so repeated
            // copies merge into it.
            var nextTargetSubDir =
                target.CreateSubdirectory(directoryInfo.Name);
            CopyAll(directoryInfo, nextTargetSubDir, logger);
        }
    }

    /// <summary>
    /// Deletes, with all their contents, the direct subfolders whose lowercased name contains
    /// adminPrefix, so adminPrefix must be lowercase to match anything.
    /// </summary>
    public static void RemoveFolder(string destinationDir, string adminPrefix)
    {
        var directoriesToDelete = new DirectoryInfo(destinationDir).GetDirectories();

        foreach (var directoryInfo in directoriesToDelete)
        {
            if (directoryInfo.Name.ToLower().Contains(adminPrefix)) Directory.Delete(directoryInfo.FullName, true);
        }
    }

    public static void ReplaceInFile(string filePath, IDictionary<string, string> toBeReplaced)
    {
        string text = File.ReadAllText(filePath);
        // Replacements run in dictionary enumeration order, each on the previous result, so a
        // value that contains a later key gets replaced again.
        text = toBeReplaced.Aggregate(text, (current, pair) => current.Replace(pair.Key, pair.Value));
        File.WriteAllText(filePath, text);
    }

    /// <summary>
    /// Loads the YAML and finds each entry under the root's scrape_configs sequence whose text
    /// contains the windows placeholder, then sets its windows_events.xpath_query. Returns false
    /// without writing as soon as a matching entry already holds newXpathQuery. Otherwise it
    /// rewrites the file and returns true, even when no entry matched. Missing keys or other node
    /// shapes throw.
    /// </summary>
    public static bool ReplaceWindowsEventInYaml(string filePath, string newXpathQuery)
    {
        var yaml = new YamlStream();
        using (var reader = File.OpenText(filePath))
        {
            yaml.Load(reader);

            foreach (var node in (YamlSequenceNode)((YamlMappingNode)yaml.Documents[0].RootNode).Children[
                new YamlScalarNode("scrape_configs")])
            {
                var scrapConfigNode = (YamlMappingNode)node;
                if (scrapConfigNode.ToString().Contains("{COMPUTERNAME}_windows"))
                {
                    var xpathQuery = (YamlScalarNode)((YamlMappingNode)scrapConfigNode
                            .Children[new YamlScalarNode("windows_events")])
                        .Children[new YamlScalarNode("xpath_query")];

                    if (newXpathQuery.Equals(xpathQuery.Value)) return false;

                    xpathQuery.Value = newXpathQuery;
                }
            }
        }

        // The reader is already closed at this point, so the file can be recreated for writing.
        using (var writer = File.CreateText(filePath))
        {
            yaml.Save(writer, false);
        }

        return true;
    }
}
