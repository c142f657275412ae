/*
 * Supplies the solution builder's MSBuild connection timeout from the IDE registry. Before the
 * registry is initialized, it returns the shared settings' resolved timeout for a null input.
 */
using JetBrains.Application.Parts;
using JetBrains.RdBackend.Common.Features.Settings;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Features.SolBuilderDuo.Services;
using JetBrains.MelbeTra.Features.SolBuilderDuo.Services.Common;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder;

[SolutionComponent(Instantiation.ContainerAsyncAnyThreadSafe)]
internal sealed class RiderSolutionBuilderMsBuildConnectionTimeoutProvider :
    ISolutionBuilderMsBuildConnectionTimeoutProvider
{
    private readonly IdeaRegistry myIdeaRegistry;

    public RiderSolutionBuilderMsBuildConnectionTimeoutProvider(IdeaRegistry ideaRegistry)
    {
        myIdeaRegistry = ideaRegistry;
    }

    public int ConnectionTimeoutMs
    {
        get
        {
            if (!myIdeaRegistry.IsInitialized)
            {
                return SolutionBuilderMsBuildConnectionSettings.ResolveConnectionTimeoutMs(null);
            }

            // Once initialized, the registry key is read, with 45,000 ms when it is unset.
            var configuredValue = myIdeaRegistry.GetInt(
                "rider.solution.builder.msbuild.connect.timeout.ms",
                defaultValue: 45_000);
            // Every value read from the registry, the 45,000 ms fallback included, passes through
            // this normalization before it is returned.
            return SolutionBuilderMsBuildConnectionSettings.NormalizeConnectionTimeoutMs(configuredValue);
        }
    }
}
