/*
 * Exposes the current solution's profiling-configurations host and forwards its
 * can-start-profiling flag, so other components can reach both through one solution component.
 */
using JetBrains.Collections.Viewable;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features;
using JetBrains.Rider.Model;
using JetBrains.Profiler.Configurations;

namespace JetBrains.Profiler.Rider.dotTraceMemoryPlugin.SolutionComponents
{
    [SolutionComponent]
    public class RiderDotProfilingConfigurationsHost : IRdCanStartProfiling
    {
        public IViewableProperty<bool> CanStartProfiling => this.RdHost.CanStartProfiling;

        public DotProfilingConfigurationsHost RdHost { get; }

        public RiderDotProfilingConfigurationsHost(SolutionModel solutionModel)
        {
            // Fetched once at construction, so RdHost refers to this one host for the component's
            // whole life.
            this.RdHost = solutionModel.GetCurrentSolution().GetDotProfilingConfigurationsHost();
        }
    }
}
