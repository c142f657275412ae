/*
 * Supplies build properties for projects that are not the one bound to the current run
 * configuration. It does no work itself: it passes the project, the full set of projects to build,
 * the existing properties, the current run configuration and the override to a shared helper.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.ProjectModel.MSBuild.Extensibility;
using JetBrains.ProjectModel.MSBuild.Models;
using JetBrains.Rider.Backend.Features.SolutionBuilder.Util;
using JetBrains.Rider.Model;
namespace JetBrains.Rider.Backend.Features.SolutionBuilder.PropertiesProviders
{
  /// <summary>Generates build properties which should not be bound to current run configuration project.</summary>
  [SolutionInstanceComponent(Instantiation.DemandAnyThreadSafe)]
  public sealed class BuildPropertiesProviderForNotCurrentProject : IBuildPropertiesProviderForNotCurrentProject
  {
    private readonly XamarinFeaturesModel myXamarinFeaturesModel;

    /// <summary>
    /// Fetched on each call, so the helper sees the run configuration that is current at build
    /// time, or null when there is none.
    /// </summary>
    [CanBeNull]
    private RdRunConfiguration RunConfiguration => myXamarinFeaturesModel.CurrentRunConfiguration.Maybe.ValueOrDefault;

    public BuildPropertiesProviderForNotCurrentProject(ISolution solution)
    {
      myXamarinFeaturesModel = solution.GetProtocolSolution().GetXamarinFeaturesModel();
    }

    public MsBuildProperties TryGetProjectProperties(IProject project,
      IReadOnlySet<IProject> allProjectsToBuild,
      IReadOnlyDictionary<string, string> existingProperties,
      RunConfigurationOverride runConfigurationOverride,
      bool isConsoleBuild)
    {
      return MsBuildPropertiesUtils.CreatePropertiesForProjectNotInRunConfiguration(project,
        allProjectsToBuild,
        existingProperties,
        RunConfiguration,
        runConfigurationOverride,
        isConsoleBuild);
    }
  }
}
