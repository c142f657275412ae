/*
 * Lets the profiler API assembly load from the folder that holds this collector's own assembly.
 * The constructor hooks the Resolving event of the load context that loaded this assembly. The
 * handler answers only requests for the profiler API name, and Dispose removes the hook.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

namespace JetBrains.Profiler.VsTest.InProcDataCollectors
{
    internal class ProfilerApiAssemblyResolver : IDisposable
    {
        private const string ProfilerApiName = "JetBrains.Profiler.Api";

        private readonly string myInProcDataCollectorAssemblyFolder;
        private readonly AssemblyLoadContext myLoadContext;

        public ProfilerApiAssemblyResolver()
        {
            // Any exception during setup is swallowed, so the collector still works but no hook is
            // registered.
            try
            {
                var dataCollectorAssembly = Assembly.GetExecutingAssembly();
                myInProcDataCollectorAssemblyFolder = Path.GetDirectoryName(dataCollectorAssembly.Location);
                // With no folder there is nowhere to load from, so myLoadContext stays null and
                // Dispose does nothing.
                if (myInProcDataCollectorAssemblyFolder == null)
                    return;

                myLoadContext = AssemblyLoadContext.GetLoadContext(dataCollectorAssembly);
                if (myLoadContext == null)
                    return;

                myLoadContext.Resolving += OnResolving;
            }
            catch (Exception)
            {
            }
        }

        private Assembly OnResolving(AssemblyLoadContext loadContext, AssemblyName assemblyName)
        {
            // The name match ignores case; returning null leaves every other assembly to normal
            // resolution.
            if (!string.Equals(assemblyName.Name, ProfilerApiName, StringComparison.OrdinalIgnoreCase))
                return null;

            // For example, a folder of C:\tools gives C:\tools\JetBrains.Profiler.Api.dll.
            var profilerApiAssemblyLocation = Path.Combine(myInProcDataCollectorAssemblyFolder, ProfilerApiName + ".dll");

            return loadContext.LoadFromAssemblyPath(profilerApiAssemblyLocation);
        }

        public void Dispose()
        {
            if (myLoadContext != null)
                myLoadContext.Resolving -= OnResolving;
        }
    }
}
