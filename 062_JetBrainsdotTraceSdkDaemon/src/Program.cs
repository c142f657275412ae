/*
 * Starts the daemon process. If an environment variable lists extra probing folders, it first
 * hooks an assembly-resolve handler that looks for missing assemblies in those folders. It then
 * hands control to SdkDaemonProgram.EntryPoint and returns its exit code. The folder list is built
 * once, in the resolver's static constructor, and is only read after that.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using JetBrains.dotTrace.SdkDaemon.Descriptors;

namespace JetBrains.dotTrace.SdkDaemon
{
    internal static class Program
    {
        [STAThread]
        public static int Main()
        {
            // When extra probing paths are configured through the environment, resolve missing
            // assemblies from them; otherwise no handler is installed.
            if (RiderPluginAssemblyResolver.ShouldSetupAssemblyResolver())
                AppDomain.CurrentDomain.AssemblyResolve += RiderPluginAssemblyResolver.Resolve;

            // The handler is attached before this call, so assembly loads triggered by the entry
            // point can already fall back to the extra folders.
            return SdkDaemonProgram.EntryPoint();
        }

        private static class RiderPluginAssemblyResolver
        {
            private const string AdditionalProbingPathsEnvironmentVariableName = "RIDER_PLUGIN_ADDITIONAL_PROBING_PATHS";
            /// <summary>
            /// Order matters because Resolve returns the first match. For "a;;b" the list is
            /// a/NetCore, a, b/NetCore, b, and the empty segment is skipped.
            /// </summary>
            private static readonly List<string> ourAdditionalProbingPaths;

            static RiderPluginAssemblyResolver()
            {
                ourAdditionalProbingPaths = new List<string>();
                var extraPaths = Environment.GetEnvironmentVariable(AdditionalProbingPathsEnvironmentVariableName);
                if (extraPaths == null)
                    return;

                foreach (var extraPath in extraPaths.Split(';'))
                {
                    // Each configured path produces two probe slots: `<path>\NetCore` first, then `<path>` itself.
                    if (!string.IsNullOrEmpty(extraPath))
                    {
                        ourAdditionalProbingPaths.Add(Path.Combine(extraPath, "NetCore"));
                        ourAdditionalProbingPaths.Add(extraPath);
                    }
                }
            }

            public static bool ShouldSetupAssemblyResolver() =>
                ourAdditionalProbingPaths.Count > 0;

            public static Assembly Resolve(object sender, ResolveEventArgs eventArgs)
            {
                // Only the simple name is used, so the version, culture and public key token in
                // the request are ignored, and any file with a matching name is loaded.
                var assemblyName = new AssemblyName(eventArgs.Name).Name;
                foreach (var path in ourAdditionalProbingPaths)
                {
                    var candidate = Path.Combine(path, assemblyName + ".dll");
                    if (File.Exists(candidate))
                        return Assembly.LoadFrom(candidate);
                }
                // Returning null lets the runtime report the load failure as it would with no
                // handler.
                return null;
            }
        }
    }
}
