/*
 * On construction, registers the solution's profiling-configurations host with the active profile
 * configuration, passing this component's lifetime along with it.
 */
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Profiler.Rider.dotTraceMemoryPlugin.ShellComponents;

namespace JetBrains.Profiler.Rider.dotTraceMemoryPlugin.SolutionComponents
{
    [SolutionComponent]
    public class RiderProfileConfigurationManagerDependenciesProvider
    {
        public RiderProfileConfigurationManagerDependenciesProvider(Lifetime lifetime, RiderActiveProfileConfiguration sessionLauncher, RiderDotProfilingConfigurationsHost host)
        {
            sessionLauncher.RegisterSolutionDependencies(lifetime, host);
        }
    }
}
