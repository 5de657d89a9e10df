/*
 * Abstract base for platform implementations. Subclasses supply the settings, logger, request
 * context, environment flags and names. The base resolves filesystem paths from the process base
 * directory and from environment variables. GetRuntimePath climbs parent folders from the base
 * directory until it reaches a folder holding Tools or src, then builds the requested path under
 * that folder. TempFolderPath and GetInstanceNamePrefix read environment variables and fall back
 * to local defaults.
 */
using System;
using System.IO;
using Bratera.Service.Common;
using Bratera.Service.Common.Configuration;
using Bratera.Service.Common.Requests;
using System.Linq;

namespace Bratera.Service.Azure
{
    public abstract class BasePlatform : IPlatformImplementation, IHostPathProvider
    {
        public const string BackEnd = "BackEnd";
        public const string UnitTestsBackend = "UnitTestsBackend";
        public const string BackEndDoubleBackSlashBackEnd = "BackEnd\\BackEnd";
        public const string Bratera = "Bratera";

        public abstract IAppSettings AppSettings { get; }
        public abstract IServiceLogger ServiceLogger { get; }
        public abstract IRequestContext RequestContext { get; }

        public abstract bool IsStagingSlot { get; }
        public abstract bool IsRunningLocally { get; }
        public abstract bool IsForUnitTesting { get; }

        public abstract string ResourceName { get; }
        public abstract string InstanceName { get; }

        /// <summary>
        /// Treats unset, empty and whitespace-only values alike as null, so callers can chain a ??
        /// fallback, as TempFolderPath does.
        /// </summary>
        protected string GetEnvVariableOrNull(string envVariable)
        {
            var value = Environment.GetEnvironmentVariable(envVariable);
            if (!string.IsNullOrWhiteSpace(value))
            {
                return value;
            }
            return null;
        }

        /// <summary>
        /// Falls back to the folder CurrentDomainHelpers picks, which may be a bin or bin\Debug
        /// subfolder rather than the raw base directory.
        /// </summary>
        public virtual string TempFolderPath => GetEnvVariableOrNull("TempStorageFolder") ?? CurrentDomainHelpers.CurrentAppDomainBaseDirectory;

        public abstract string DownloadedRuntimePath { get; }

        public abstract string WorkingFolderPath { get; }

        public string GetRuntimePath(params string[] subFolders)
        {
            var baseRunningPath = AppDomain.CurrentDomain.BaseDirectory;

            var searchCursor = baseRunningPath;
            // Because && binds tighter than ||, the loop climbs while the folder exists and holds
            // neither Tools nor src. It also keeps climbing whenever the path contains BackEnd or
            // UnitTestsBackend, even if Tools or src is present there.
            while (Directory.Exists(searchCursor)
                   && !Directory.Exists(Path.Combine(searchCursor, "Tools"))
                   && !Directory.Exists(Path.Combine(searchCursor, "src"))
                   || searchCursor.Contains(BackEnd)
                   || searchCursor.Contains(UnitTestsBackend))
            {
                // GetParent returns null once the cursor is a drive root, so an unresolved walk
                // ends in the exception below instead of looping forever.
                var parent = Directory.GetParent(searchCursor);
                if (parent == null)
                {
                    throw new Exception("Could not locate root path from base directory '" + baseRunningPath + "'.");
                }

                searchCursor = parent.FullName;
                // Rewrites every BackEnd segment to Bratera unless the path contains
                // BackEnd\BackEnd. For example, C:\repo\BackEnd becomes C:\repo\Bratera.
                if (searchCursor.Contains(BackEnd) && !searchCursor.Contains(BackEndDoubleBackSlashBackEnd))
                {
                    searchCursor = searchCursor.Replace(BackEnd, Bratera);
                }
            }

            if (Directory.Exists(Path.Combine(searchCursor, "Tools")))
            {
                // For example, a cursor of C:\repo that holds Tools, with subFolders "a" and "b",
                // gives C:\repo\a\b.
                return Path.Combine(new[] { searchCursor }.Concat(subFolders).ToArray());
            }

            if (Directory.Exists(Path.Combine(searchCursor, "src")))
            {
                // Takes the first subfolder of src as enumerated, and First throws if src has
                // none. Bratera is then inserted before the subFolders.
                searchCursor = Directory.EnumerateDirectories(Path.Combine(searchCursor, "src")).First();
                return Path.Combine(new[] { searchCursor, Bratera }.Concat(subFolders).ToArray());
            }
            // Reached when the loop stops on a folder that does not exist, so neither Tools nor
            // src was found.
            return null;
        }

        protected string GetInstanceNamePrefix(bool isRunningLocally)
        {
            // WEBSITE_SITE_NAME is set by Azure App Service, and the result is null when it is
            // absent.
            return isRunningLocally ? "Local" : Environment.GetEnvironmentVariable("WEBSITE_SITE_NAME");
        }

    }
}
