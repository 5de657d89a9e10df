/*
 * Chooses a base directory for the running process. It prefers bin\Debug, then bin, under the app
 * domain base directory. Otherwise it can redirect to a UnitTests\bin\Debug folder three levels
 * up.
 */
using System;
using System.IO;

namespace Bratera.Service.Common
{
    public static class CurrentDomainHelpers
    {
        public static string CurrentAppDomainBaseDirectory => GetCurrentAppDomainBaseDirectory();

        public static string GetCurrentAppDomainBaseDirectory(bool overrideWithUtPath = true)
        {
            var currentAppDomainBaseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // Order matters: when both exist, bin\Debug wins over bin.
            if (Directory.Exists(Path.Combine(currentAppDomainBaseDirectory, "bin", "Debug")))
            {
                currentAppDomainBaseDirectory = Path.Combine(currentAppDomainBaseDirectory, "bin", "Debug");
            }
            else if (Directory.Exists(Path.Combine(currentAppDomainBaseDirectory, "bin")))
            {
                currentAppDomainBaseDirectory = Path.Combine(currentAppDomainBaseDirectory, "bin");
            }
            else if (Directory.Exists(Path.Combine(currentAppDomainBaseDirectory, @"../../../UnitTests/bin/Debug"))
                     && Path.GetFileName(currentAppDomainBaseDirectory) != "PRODDebug" & overrideWithUtPath)
            {
                // Path.Combine keeps the ../ segments unresolved in the returned string.
                currentAppDomainBaseDirectory = Path.Combine(currentAppDomainBaseDirectory, @"../../../UnitTests/bin/Debug");
            }
            return currentAppDomainBaseDirectory;
        }
    }
}
