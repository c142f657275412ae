/*
 * Supplies per-project properties for projects that pass the .NET Core check. It uses the same
 * shared helper as the Android and Mac/iOS providers and gives it a predicate that accepts target
 * frameworks with a platform part. It contributes no global properties and adds nothing of its own
 * to the helper's result.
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
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using BuildPurpose = JetBrains.ProjectModel.Features.SolutionBuilders.BuildPurpose;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder.PropertiesProviders
{
  /// <summary>Generates platform-specific build properties.</summary>
  [SolutionInstanceComponent(Instantiation.DemandAnyThreadSafe)]
  public sealed class PlatformSpecificBuildCustomPropertiesProvider : IMsBuildCustomPropertiesProvider
  {
    private readonly XamarinFeaturesModel myXamarinFeaturesModel;

    public int Priority => 100;

    [CanBeNull]
    private RdRunConfiguration RunConfiguration => myXamarinFeaturesModel.CurrentRunConfiguration.Maybe.ValueOrDefault;

    public PlatformSpecificBuildCustomPropertiesProvider(ISolution solution)
    {
      myXamarinFeaturesModel = solution.GetProtocolSolution().GetXamarinFeaturesModel();
    }

    public IReadOnlyDictionary<string, string> GetGlobalProperties(IReadOnlyCollection<TargetFrameworkId> targetFrameworkIds)
    {
      // Returns a new empty dictionary on every call, whatever frameworks are passed.
      return new Dictionary<string, string>();
    }

    public MsBuildProperties TryGetProjectProperties(IProject project,
      IReadOnlyDictionary<string, string> existingProperties,
      RunConfigurationOverride runConfigurationOverride,
      BuildPurpose buildPurpose,
      bool isConsoleBuild,
      bool buildsWholeSolution)
    {
      // Projects that fail the .NET Core check get null.
      if (!project.IsDotNetCoreProject())
        return null;

      var rdRunConfiguration = RunConfiguration;
      // The predicate accepts any framework whose NuGet form has a platform. The null callback
      // means no extra step adjusts the properties.
      return MsBuildPropertiesUtils.CreatePropertiesForProjectInRunConfiguration(project,
        existingProperties,
        runConfigurationOverride,
        rdRunConfiguration,
        buildPurpose,
        isConsoleBuild,
        buildsWholeSolution,
        static targetFrameworkId => targetFrameworkId.NuGetFramework.HasPlatform,
        null);
    }
  }
}
