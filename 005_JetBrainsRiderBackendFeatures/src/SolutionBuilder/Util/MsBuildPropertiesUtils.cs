using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Metadata.Reader.API;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.ProjectModel.MSBuild;
using JetBrains.ProjectModel.MSBuild.Models;
using JetBrains.Rider.Backend.Features.ProjectModel.Xamarin;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using JetBrains.Util.Logging;
using NuGet.Frameworks;
using BuildPurpose = JetBrains.ProjectModel.Features.SolutionBuilders.BuildPurpose;

#nullable enable

namespace JetBrains.Rider.Backend.Features.SolutionBuilder.Util
{
  internal static class MsBuildPropertiesUtils
  {
    private static readonly ILogger ourLogger = Logger.GetLogger(typeof(MsBuildPropertiesUtils));

    /// <summary>
    /// Creates MSBuild Properties for the project that is in a run configuration.
    /// Normally, such projects are built with the default MSBuild flags (no properties).
    /// In some cases, we need specific TFM for a project in a run configuration.
    ///
    /// If incremental builds with custom flags are enabled,
    /// the solution builder will always associate all solution projects with a "Project Associated" run configuration.
    ///
    /// The only possibility for a run configuration project to be affected by current logic is when:
    /// - Run configuration has target framework override.
    ///
    /// Returns properties if run configuration is associated with the project and target framework is different (either from run configuration or current target framework).
    ///
    /// Local variables:
    ///
    /// runConfigTargetFrameworkId refers to a TargetFramework property from a run configuration with a possible runConfigurationOverride.
    /// project.TargetFrameworkIds refers to TargetFrameworks property of the project.
    ///
    /// `targetFrameworkId` refers to a TargetFramework property and a relevant framework from TargetFrameworks property (in case if project is multi-targeted) for a specific project that requires a build.
    /// Note that specific project that requires a build should be multi-targeted at this point.
    ///
    /// `targetFrameworkIds` refer to TargetFrameworks property, consisting of:
    /// TFMs for referencing projects that need to be built against this project or
    /// TFM from a run configuration, that is, this project itself.
    /// </summary>
    [CanBeNull]
    public static MsBuildProperties? CreatePropertiesForProjectInRunConfiguration(
      [NotNull] IProject project, [NotNull] IReadOnlyDictionary<string, string> existingProperties,
      [CanBeNull] RunConfigurationOverride? runConfigurationOverride, [CanBeNull] RdRunConfiguration? runConfiguration,
      BuildPurpose buildPurpose, bool isConsoleBuild, bool buildsWholeSolution,
      [NotNull] Func<TargetFrameworkId, bool> canHandle, [CanBeNull] Action<Dictionary<string, string>>? customizeProperties = null)
    {
      // Get a run-configuration for the project
      var actualRunConfiguration = GetActualRunConfiguration(runConfiguration, runConfigurationOverride);

      if (actualRunConfiguration == null) return null;
      if (!XamarinUtils.IsProjectInRunConfiguration(project, actualRunConfiguration)) return null;

      // Some properties are fixed from run-configurations, so we'll skip them.
      if (existingProperties.ContainsKey("TargetFramework")
          || existingProperties.ContainsKey("TargetFrameworks")
          || existingProperties.ContainsKey("RuntimeIdentifier"))
      {
        // When the caller already fixed TargetFramework, TargetFrameworks or RuntimeIdentifier,
        // computing new ones could conflict, so no properties are produced.
        return null;
      }

      var runConfigTargetFrameworkId = TargetFrameworkId.Create(actualRunConfiguration.TargetFramework);
      if (!canHandle(runConfigTargetFrameworkId)) return null;

      // Get the actual TargetFrameworks in project
      var targetFrameworkId = project.TargetFrameworkIds.SingleItem(tfmId =>
      {
        // Compare using the pre-evaluation of the TFM, so that settings like own/inherit platform are differentiated.
        return tfmId.TargetFrameworkBeforeEvaluation!.NuGetFramework == runConfigTargetFrameworkId.NuGetFramework;
      });

      // The run-config TFM must match exactly one project TFM before evaluation; no match, or
      // several, means no properties are produced.
      if (targetFrameworkId == null) return null;

      // For Run we limit the build scope to target only the project in question (see RIDER-109437)
      var targetFrameworkIds = buildPurpose == BuildPurpose.Debug && !buildsWholeSolution
        ? new HashSet<TargetFrameworkId> { targetFrameworkId }
        : project.TargetFrameworkIds
                 .Where(tfmId => !tfmId.NuGetFramework.HasPlatform)
                 .Append(targetFrameworkId)
                 .Distinct()
                 .ToHashSet();


      // If the build has scope of the whole solution and
      // we successfully revert back to original list of TFMsM then it's a waste of time to build all frameworks.
      // However, we're in the run-config variant here, which means that for XAML module we'd build all target frameworks anyway,
      // see the issue that affects a relevant non-run-configuration code path: RIDER-70338.
      if (!(buildPurpose == BuildPurpose.Debug && !buildsWholeSolution) && targetFrameworkIds.SetEquals(project.TargetFrameworkIds))
      {
        // Here the set holds every platform-neutral project TFM plus the run-config TFM; when that
        // already equals the project's own list, clearing it sends no TargetFrameworks at all, so
        // the project builds with its normal frameworks instead of an identical override.
        targetFrameworkIds.Clear();
      }

      if (ourLogger.IsVerboseEnabled())
      {
        ourLogger.Verbose(() =>
            $"Run-config project {project.Name}: runConfigTfm={runConfigTargetFrameworkId}, " +
            $"projectTfm={targetFrameworkId}, " +
            $"buildTfms=[{targetFrameworkIds.Select(id => id.GetMsBuildTargetFrameworkText()).Join(";")}], " +
            $"rid={actualRunConfiguration.RuntimeIdentifier ?? "<none>"}, " +
            $"buildPurpose={buildPurpose}, " +
            $"isConsoleBuild={isConsoleBuild}, " +
            $"buildsWholeSolution={buildsWholeSolution}");
      }

      return CreateMsBuildProperties(targetFrameworkId, targetFrameworkIds,
        actualRunConfiguration.RuntimeIdentifier, customizeProperties, isConsoleBuild, buildPurpose, buildsWholeSolution);
    }

    /// See <see cref="CreatePropertiesForProjectInRunConfiguration"/>
    [CanBeNull]
    public static MsBuildProperties? CreatePropertiesForProjectNotInRunConfiguration(
      [NotNull] IProject project, [NotNull] IReadOnlySet<IProject> allProjectsToBuild,
      [NotNull] IReadOnlyDictionary<string, string> existingProperties, [CanBeNull] RdRunConfiguration? runConfiguration,
      [CanBeNull] RunConfigurationOverride? runConfigurationOverride, bool isConsoleBuild)
    {
      // The override, when present, wins over the passed run configuration, exactly as in the
      // run-config path.
      var actualRunConfiguration = GetActualRunConfiguration(runConfiguration, runConfigurationOverride);
      if (actualRunConfiguration == null) return null;
      if (XamarinUtils.IsProjectInRunConfiguration(project, actualRunConfiguration)) return null;
      if (existingProperties.ContainsKey("TargetFramework")
          || existingProperties.ContainsKey("TargetFrameworks")
          || existingProperties.ContainsKey("RuntimeIdentifier"))
      {
        // Same rule as for run-config projects: properties the caller already fixed are never
        // overridden.
        return null;
      }

      var targetFrameworkId = TargetFrameworkId.Create(actualRunConfiguration.TargetFramework);
      // Only a run-config TFM with a platform changes what dependencies must build;
      // platform-neutral TFMs leave non-run-config projects untouched.
      if (!targetFrameworkId.NuGetFramework.HasPlatform) return null;


      //For example, project1 is referenced by project2 and project3.
      //Let's say there is a run configuration for project3 with TFM specified and that TFM can be resolved for project1.
      //Let's say that currently a solution with all projects is built (because, by default, the solution builder always builds the whole solution).
      //Actually we do not need to build project2 with the right TFM because TFM of build artifacts isn't utilized.
      //We need to build the dependency of project3 with the right TFM only
      //TFMs of build artifacts will be corrected because of "project3 -> project1" reference with specific TFM.
      //See RIDER-112115
      var compatibleTargetFrameworkIds = project.TargetFrameworkIds
                                                .Where(tfmId =>
                                                   !tfmId.NuGetFramework.HasPlatform ||
                                                   tfmId.NuGetFramework.Platform.Equals(targetFrameworkId.NuGetFramework
                                                     .Platform, StringComparison.OrdinalIgnoreCase))
                                                .Distinct().ToArray();
      // Computed before the local function runs, because the function captures it to test which
      // referenced projects belong to the run configuration.
      var runConfigurationProjects = allProjectsToBuild.Where(p => XamarinUtils.IsProjectInRunConfiguration(p, actualRunConfiguration)).ToHashSet();

      // Union of two sources: TFMs that referencing projects in this build need from this project,
      // and this project's own compatible TFMs that reference a run-configuration project. Each is
      // mapped to the nearest compatible TFM, and requests with no compatible match are dropped.
      var unionTargetFrameworkIds = project.GetReferencingProjectsEx(targetFrameworkId, true)
                                           .Where(pair => allProjectsToBuild.Contains(pair.Value))
                                           .Select(pair => pair.Key)
                                           .ToHashSet()
                                           .Union(GetRunConfigurationConsumerTargetFrameworkIds())
                                           // Now, with some target framework ids we have identified references by run configurations,
                                           // but these TFMs can be invalid or not compatible at all
                                           // So let's now select compatible TFM for compilation
                                           .SelectNotNull(requestedTargetFramework =>
                                             NuGetFrameworkUtility.GetNearest(compatibleTargetFrameworkIds,
                                               requestedTargetFramework.NuGetFramework, tfmId => tfmId.NuGetFramework))
                                           .ToHashSet();

      // If referenced projects are built for the same TargetFramework ids, there's no need to add extra properties
      if (unionTargetFrameworkIds.SetEquals(project.TargetFrameworkIds))
      {
        // An empty set makes CreateMsBuildProperties return null, since no RID or customizer is
        // passed from here.
        unionTargetFrameworkIds.Clear();
      }

      if (ourLogger.IsVerboseEnabled())
      {
        ourLogger.Verbose(() =>
          $"Non-run-config project {project.Name}: " +
          $"runConfigTfm={targetFrameworkId}, " +
          $"buildTfms=[{unionTargetFrameworkIds.Select(id => id.GetMsBuildTargetFrameworkText()).Join(";")}], " +
          $"rid=<none>, " +
          $"isConsoleBuild={isConsoleBuild}");
      }

      // No RID and no customizer here: only the run-config project gets a runtime identifier, so
      // dependencies get framework properties alone.
      return CreateMsBuildProperties(
        targetFrameworkId, unionTargetFrameworkIds, null, null, isConsoleBuild,
        default(BuildPurpose),
        false);

      HashSet<TargetFrameworkId> GetRunConfigurationConsumerTargetFrameworkIds()
      {
        using (project.GetSolution().Locks.UsingReadLock())
        {
          // The read lock is held only while walking project references, because the lookup reads
          // the solution model.
          return compatibleTargetFrameworkIds
            .Where(consumerTargetFrameworkId => project
              .GetReferencedProjects(consumerTargetFrameworkId, true)
              .Any(referencedProject =>
                referencedProject != null && runConfigurationProjects.Contains(referencedProject))).ToHashSet();
        }
      }
    }

    [return: CanBeNull]
    private static RdRunConfiguration? GetActualRunConfiguration([CanBeNull] RdRunConfiguration? runConfiguration, [CanBeNull] RunConfigurationOverride? runConfigurationOverride)
    {
      // An override always replaces the run configuration, even when the override's fields are
      // empty.
      var runConfigurationFromOverride = runConfigurationOverride != null
        ? new RdRunConfiguration(runConfigurationOverride.ProjectFilePath.PathWithCurrentSolutionSeparators(),
          runConfigurationOverride.TargetFramework,
          runConfigurationOverride.RuntimeIdentifier)
        : null;
      return runConfigurationFromOverride ?? runConfiguration;
    }

    [return: CanBeNull]
    private static MsBuildProperties? CreateMsBuildProperties(
      [NotNull] TargetFrameworkId targetFrameworkId,
      [NotNull] IReadOnlyCollection<TargetFrameworkId> projectTargetFrameworkIds, [CanBeNull] string runtimeIdentifier,
      [CanBeNull] Action<Dictionary<string, string>>? customizeProperties, bool isConsoleBuild, BuildPurpose buildPurpose, bool buildsWholeSolution)
    {
      // Returns null when nothing would be set, so callers can tell "no extra properties" from an
      // empty property set.
      if (projectTargetFrameworkIds.IsEmpty() && runtimeIdentifier.IsEmpty() && customizeProperties == null)
        return null;

      var globalProperties = new Dictionary<string, string>();
      var perTFMProperties = new Dictionary<TargetFrameworkId, IReadOnlyDictionary<string, string>>();

      var targetFrameworks =
        projectTargetFrameworkIds.Select(id => id.GetMsBuildTargetFrameworkText()).Distinct().ToArray();
      AddTargetFrameworksProperties(globalProperties, targetFrameworks, isConsoleBuild);

        if (runtimeIdentifier.IsNotEmpty())
        {
          // In a console build the global RID is used only for a Debug build that does not cover
          // the whole solution; otherwise the RID goes per-TFM even with a single framework.
          var useGlobalRuntimeIdentifier = !isConsoleBuild || (buildPurpose == BuildPurpose.Debug && !buildsWholeSolution);
          // If user selects a new TFM in runConfiguration we set it to MSBuild
          // we use this property in MSBuildProjectUtil.GetActualProjectTargetFramework
          // but we don't set this property in ConsoleMSBuild
          if (targetFrameworks.Length == 1 && useGlobalRuntimeIdentifier)
          {
            // A global RID with exactly one framework cannot clash with other frameworks' assets.
            globalProperties["RuntimeIdentifier"] = runtimeIdentifier;
            ourLogger.Verbose(() =>
              $"RID '{runtimeIdentifier}' set as GLOBAL property for single TFM '{targetFrameworks.Single()}'.");
          }
          else
          {
            // When the project has multiple TFMs - setting global RID will cause errors,
            // e.g. NETSDK1005: Assets file '...\obj\project.assets.json' doesn't have a target for 'netcoreapp3.0'
            perTFMProperties.Add(targetFrameworkId,
              new Dictionary<string, string> { ["RuntimeIdentifier"] = runtimeIdentifier });
            ourLogger.Verbose(() => $"RID '{runtimeIdentifier}' set PER-TFM for '{targetFrameworkId}' " +
                                    $"(tfmCount={targetFrameworks.Length}, useGlobalRid={useGlobalRuntimeIdentifier}).");
          }
        }

      // The customizer runs last, so it can overwrite the framework and RID properties set above.
      customizeProperties?.Invoke(globalProperties);

      var perTargetFramework = new MsBuildPropertiesPerTargetFramework(perTFMProperties);
      return MsBuildProperties.Create(globalProperties, perTargetFramework);
    }

    private static void AddTargetFrameworksProperties(
      [NotNull] IDictionary<string, string> properties, [NotNull] IReadOnlyCollection<string> targetFrameworks, bool isConsoleBuild)
    {
      if (targetFrameworks.Count == 0)
        return;

      if (targetFrameworks.Count == 1)
      {
        // A single framework goes in as TargetFramework, not a one-item TargetFrameworks list, so
        // MSBuild builds the project as single-targeted.
        properties.Add("TargetFramework", targetFrameworks.Single());
        // Console builds never get the JetBrains reference-property removal list; the flag passed
        // says whether the project is multi-targeted.
        if(!isConsoleBuild)
          properties["_JetBrainsProjectReferenceGlobalPropertiesToRemove"] =
            MSBuildProjectUtil.GetProjectReferenceGlobalPropertiesToRemoveForBuild(false);

        return;
      }

      // For example, net8.0 and net8.0-android become "net8.0;net8.0-android".
      properties.AddNotNull("TargetFrameworks", targetFrameworks.Join(";"));
      if(!isConsoleBuild)
        properties["_JetBrainsProjectReferenceGlobalPropertiesToRemove"] =
          MSBuildProjectUtil.GetProjectReferenceGlobalPropertiesToRemoveForBuild(true);
    }

  }
}
