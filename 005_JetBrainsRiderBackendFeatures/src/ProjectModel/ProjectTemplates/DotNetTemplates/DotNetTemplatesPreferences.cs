/*
 * Builds the default parameter dictionary for the dotnet template engine. CreatePreferences starts
 * with the language set to C#, then tries to add the newest shared Microsoft.NETCore.App runtime
 * version and the NETStandard.Library version listed in that runtime's deps.json. Finally it logs
 * each pair. Each lookup step returns quietly when its input is missing, so the dictionary may
 * hold only the language entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.ProjectModel.BuildTools;
using JetBrains.Util;
using JetBrains.RdBackend.Common.Features.Toolset;
using Newtonsoft.Json.Linq;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetTemplates
{
    [ShellComponent]
    public class DotNetTemplatesPreferences
    {
        private readonly ILogger myLogger;
        private readonly RiderApplicationRuntime myRuntime;

        public DotNetTemplatesPreferences(ILogger logger, RiderApplicationRuntime runtime)
        {
            myLogger = logger;
            myRuntime = runtime;
        }

        // https://github.com/dotnet/templating/wiki/Available-Parameter-Symbols
        public Dictionary<string, string> CreatePreferences()
        {
            Dictionary<string, string> preferences = new Dictionary<string, string>
            {
                {"prefs:language", "C#"}
            };
            InitDotNetCorePreferences(preferences);

            foreach (var pair in preferences)
            {
                myLogger.Verbose("{0}: '{1}'", pair.Key, pair.Value);
            }

            return preferences;
        }

        private void InitDotNetCorePreferences(IDictionary<string, string> preferences)
        {
            var toolset = myRuntime.GetDotNetCoreToolset();
            if (toolset == null)
                return;
            // Resolves to <CLI installation folder>/shared/Microsoft.NETCore.App, where each child
            // directory name is a runtime version.
            var sharedFolder = toolset.Cli.InstallationFolder.Combine("shared").Combine("Microsoft.NETCore.App");
            if (!sharedFolder.ExistsDirectory)
                return;

            // The sort is by the numeric version part of the name, then by name. For example "10.0.0"
            // sorts after "9.0.0", so "10.0.0" is picked.
            var runtimeVersion = sharedFolder.GetChildDirectories().Select(x => x.Name)
                .OrderBy(GetVersionKey).ThenBy(x => x, StringComparer.Ordinal).LastOrDefault();

            // An empty shared folder leaves both runtime-related preferences unset.
            if (runtimeVersion == null)
            {
                return;
            }

            // Set before the deps.json checks, so it stays even if that file is missing or
            // unreadable.
            preferences["RuntimeFrameworkVersion"] = runtimeVersion;

            var deps = sharedFolder.Combine(runtimeVersion).Combine("Microsoft.NETCore.App.deps.json");
            if (!deps.ExistsFile)
                return;

            try
            {
                var text = deps.ReadAllText2().Text;
                JObject jsonObject = JObject.Parse(text);
                // The names of the "libraries" properties are "package/version" keys; only these
                // names are kept.
                var libraries = jsonObject["libraries"].Children<JProperty>().Select(x => x.Name).ToList();

                // Takes the first key whose name begins with NETStandard.Library, ignoring case.
                var packageWithVersion = libraries.FirstOrDefault(x => x.StartsWith("NETStandard.Library", StringComparison.OrdinalIgnoreCase));
                if (packageWithVersion == null)
                    return;

                // The part after the first '/' is the version, for example
                // "NETStandard.Library/2.0.3" gives "2.0.3".
                var version = packageWithVersion.Split('/')[1];
                preferences["NetStandardImplicitPackageVersion"] = version;
            }
            catch (Exception ex)
            {
                // Read or parse errors are logged and swallowed, so the preferences already set
                // are still returned.
                myLogger.Error(ex);
            }
        }

        /// <summary>
        /// Cuts the name at its first '-' before parsing, so "8.0.0-preview.1" is keyed as 8.0.0.
        /// Names that still don't parse are keyed as 0.0 and sort first.
        /// </summary>
        private static Version GetVersionKey(string name)
        {
            var dash = name.IndexOf('-');
            Version version;
            return Version.TryParse(dash < 0 ? name : name.Substring(0, dash), out version) ? version : new Version(0, 0);
        }
    }
}
