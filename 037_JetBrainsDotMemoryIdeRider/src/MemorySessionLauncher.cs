/*
 * Prepares a profiling configuration and passes it to ProfilerStarter.Profile along with the
 * injected installed-products discovery and command-line inheritor components. When Info is
 * MemoryInfo, both public methods turn on finalizer collection; Attach also turns off
 * child-process profiling and allocation collection. These settings are written into the caller's
 * configuration object in place. A completed, successful RdTask is returned after Profile returns,
 * so any exception from Profile is thrown synchronously.
 */
using System;
using DotMemory.Ide.Core;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Install.Installable;
using JetBrains.Core;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.Windows.Argument;
using JetBrains.Profiler.Windows.Info;
using JetBrains.Rd.Tasks;

namespace JetBrains.DotMemory.Ide.Rider
{
    [ShellComponent]
    public class MemorySessionLauncher
    {
        [NotNull] private readonly InstalledProductsDiscoveryComponent myInstalledProductsDiscoveryComponent;
        private readonly ICommandLineParametersInheritor myCommandLineParametersInheritor;

        public MemorySessionLauncher([NotNull] InstalledProductsDiscoveryComponent
                installedProductsDiscoveryComponent,
            [NotNull] ICommandLineParametersInheritor commandLineParametersInheritor)
        {
            // A null dependency fails here, at construction, rather than later inside
            // ProfilerStarter.Profile.
            myInstalledProductsDiscoveryComponent = installedProductsDiscoveryComponent 
                                                    ?? throw new ArgumentNullException("installedProductsDiscoveryComponent");
            myCommandLineParametersInheritor = commandLineParametersInheritor 
                                               ?? throw new ArgumentNullException("commandLineParametersInheritor");
        }

        public RdTask<Unit> StartNewSession(ProfileConfiguration configuration)
        {
            // If Info is not a MemoryInfo, the configuration is profiled with its settings
            // unchanged.
            if (configuration.Info is MemoryInfo memoryInfo)
                memoryInfo.CollectFinalizers = true;

            ProfilerStarter.Profile(configuration, myInstalledProductsDiscoveryComponent, myCommandLineParametersInheritor);
            return RdTask<Unit>.Successful(Unit.Instance);
        }

        public RdTask<Unit> Attach(ProfileConfiguration configuration)
        {
            // Only a StandaloneArgument is changed; other argument types keep their child-process
            // setting.
            if (configuration.Argument is StandaloneArgument standaloneArgument)
                standaloneArgument.ProfileChildProcesses = false;

            if (configuration.Info is MemoryInfo memoryInfo)
            {
                // Attach forces allocation collection to Collect.Nothing, while StartNewSession
                // leaves the caller's allocation setting as it is.
                memoryInfo.CollectAllocations = Collect.Nothing;
                memoryInfo.CollectFinalizers = true;
            }

            ProfilerStarter.Profile(configuration, myInstalledProductsDiscoveryComponent, myCommandLineParametersInheritor);
            return RdTask<Unit>.Successful(Unit.Instance);
        }
    }
}
