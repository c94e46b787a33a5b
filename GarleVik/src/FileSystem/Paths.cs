/*
 * Derives root folders from the executing assembly's location: the parent of its folder, or for
 * the periodicals variant the grandparent. It then joins relative paths onto them.
 */
using GarleVik.Helpers;
using System;
using System.IO;
using System.Reflection;

namespace GarleVik.FileSystem;

public static class Paths
{
    public static string GetRootPath()
    {
        var path = Assembly.GetExecutingAssembly().Location;
        if ((File.GetAttributes(path) & FileAttributes.Directory) != FileAttributes.Directory)
        {
            path = Path.GetDirectoryName(path);
        }

        // For example, an assembly in C:\App\bin yields C:\App, and a folder at a drive root,
        // which has no parent, yields an empty string.
        return Directory.GetParent(path)?.FullName ?? String.Empty;
    }

    public static string GetRootPathPeriodicals()
    {
        var path = Assembly.GetExecutingAssembly().Location;
        if ((File.GetAttributes(path) & FileAttributes.Directory) != FileAttributes.Directory)
        {
            path = Path.GetDirectoryName(path);
        }

        return Directory.GetParent(Directory.GetParent(path)?.FullName)?.FullName ?? String.Empty;
    }

    public static string CombineWithRootPath(string path)
    {
        return Path.Combine(GetRootPath(), path);
    }

    public static string CombineWithRootPathPeriodicals(string path)
    {
        return Path.Combine(GetRootPathPeriodicals(), path);
    }
}
