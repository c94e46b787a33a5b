/*
 * Lazily yields the directories and files under a root whose names match any of several wildcard
 * patterns, and walks subdirectories recursively when asked. No work starts until enumeration
 * begins, because GetEnumerator is an iterator. Each level first yields its own matches. It then
 * builds a nested enumerable for each subdirectory and yields from it, so results come depth-first
 * with the parent level before its children.
 */
using GarleVik.Log;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GarleVik.FileSystem;

public class FileSystemEnumerable : IEnumerable<FileSystemInfo>
{
    private ILogger _logger;
    private readonly IList<string> _patterns;
    private readonly DirectoryInfo _root;
    private readonly SearchOption _option;

    public FileSystemEnumerable(DirectoryInfo root, List<string> patterns, SearchOption option, ILogger logger)
    {
        _root = root;
        _patterns = patterns;
        _option = option;
        _logger = logger;
    }

    /// <summary>
    /// Nested levels are built with this constructor, which sets no logger, so the null-conditional
    /// log call stays silent below the top level.
    /// </summary>
    public FileSystemEnumerable(DirectoryInfo root, IList<string> patterns, SearchOption option)
    {
        _root = root;
        _patterns = patterns;
        _option = option;
    }

    public IEnumerator<FileSystemInfo> GetEnumerator()
    {
        if (_root != null)
        {
            if (!_root.Exists)
            {
                yield break;
            }
            
            // Matches are chained per pattern with Concat, so an entry that matches two patterns
            // is yielded twice. Within each pattern, directories come before files.
            IEnumerable<FileSystemInfo> matches = new List<FileSystemInfo>();
            try
            {
                foreach (string pattern in _patterns)
                {
                    matches = matches.Concat(_root.EnumerateDirectories(pattern, SearchOption.TopDirectoryOnly)).Concat(_root.EnumerateFiles(pattern, SearchOption.TopDirectoryOnly));
                }
            }
            catch (UnauthorizedAccessException)
            {
                yield break;
            }
            catch (PathTooLongException e)
            {
                _logger?.Error($"Could not process path '{_root.Parent?.FullName}\\{_root.Name}'. {e}");
                yield break;
            }
            catch (IOException)
            {
                yield break;
            }

            foreach (FileSystemInfo fsi in matches)
            {
                yield return fsi;
            }

            // Stop when it is not requested to go deeper.
            if (_option != SearchOption.AllDirectories)
            {
                yield break;
            }

            // Recursion walks every subdirectory through "*" regardless of the patterns, so
            // matches are found inside folders whose own names do not match.
            foreach (DirectoryInfo subDirectoryInfo in _root.EnumerateDirectories("*", SearchOption.TopDirectoryOnly))
            {
                var subEnumerator = new FileSystemEnumerable(subDirectoryInfo, _patterns, _option);

                foreach (FileSystemInfo fsi in subEnumerator)
                {
                    yield return fsi;
                }
            }
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
