/*
 * Reads an install root path once, in the static constructor, from a LocalMachine registry value
 * and exposes it through RootPath.
 */
using Microsoft.Win32;
using System;

namespace GarleVik.FileSystem;

public static class AdminRootPathProvider
{
    public static string RootPath { get; }

    static AdminRootPathProvider()
    {
        try
        {
            var pelvatorRootPath = "";
            using var registryKey = Registry.LocalMachine.OpenSubKey("Software\\Pelvator.AI\\ZenveRa");

            if (registryKey != null)
            {
                var value = registryKey.GetValue("Path");
                // A value that is not a string becomes null through the as cast.
                if (value != null)
                    pelvatorRootPath = value as string;
            }

            RootPath = pelvatorRootPath;
        }
        catch (Exception)
        {
            RootPath = string.Empty;
        }
    }
}
