/*
 * Supplies MSBuild properties for Xamarin Android builds at two levels. Global properties come
 * from the Xamarin settings: JDK, SDK and NDK folders plus two Android flags, chosen according to
 * the target frameworks in play. Per-project properties are built by a shared helper from the
 * current run configuration, which is read off the protocol model. This class adds a
 * BuildingInsideVisualStudio value that depends on the build purpose and on whether the build runs
 * from the console.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Core;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.ProjectModel.MSBuild.Extensibility;
using JetBrains.ProjectModel.MSBuild.Models;
using JetBrains.Rider.Backend.Features.ProjectModel.Xamarin;
using JetBrains.Rider.Backend.Features.Settings.Xamarin;
using JetBrains.Rider.Backend.Features.SolutionBuilder.Util;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using BuildPurpose = JetBrains.ProjectModel.Features.SolutionBuilders.BuildPurpose;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder.PropertiesProviders
{
  /// <summary>Android-specific global and project build properties.</summary>
  [SolutionInstanceComponent(Instantiation.DemandAnyThreadSafe)]
  public sealed class AndroidBuildCustomPropertiesProvider : IMsBuildCustomPropertiesProvider
  {
    private readonly XamarinSettingsProvider myXamarinSettingsProvider;
    private readonly XamarinFeaturesModel myXamarinFeaturesModel;

    /// <summary>
    /// The priority reported to the build system; the iOS provider reports 20 and the
    /// platform-specific provider reports 100.
    /// </summary>
    public int Priority => 10;

    /// <summary>
    /// Read afresh from the protocol model on each access; null when no run configuration is
    /// current.
    /// </summary>
    [CanBeNull]
    private RdRunConfiguration RunConfiguration => myXamarinFeaturesModel.CurrentRunConfiguration.Maybe.ValueOrDefault;

    public AndroidBuildCustomPropertiesProvider(ISolution solution, XamarinSettingsProvider xamarinSettingsProvider)
    {
      myXamarinSettingsProvider = xamarinSettingsProvider;
      myXamarinFeaturesModel = solution.GetProtocolSolution().GetXamarinFeaturesModel();
    }

    public IReadOnlyDictionary<string, string> GetGlobalProperties(IReadOnlyCollection<TargetFrameworkId> targetFrameworkIds)
    {
      var properties = new Dictionary<string, string>();

      // An empty framework list counts as Android, so all Android properties are produced when the
      // frameworks are unknown.
      var hasAnyXamarinAndroidTfm = targetFrameworkIds.IsEmpty() ||
                                    targetFrameworkIds.Any(tfm => tfm.IsXamarinAndroid);
      // Mac/iOS frameworks still need the JDK path, so the method returns early only when there is
      // neither an Android nor a Mac/iOS framework. Example: a list holding only a Mac/iOS
      // framework passes here, sets JavaSdkDirectory and returns at the next check.
      if (!hasAnyXamarinAndroidTfm && targetFrameworkIds.All(tfm => !tfm.IsXamarinMacios))
        return properties;

      // Adds a property only for a non-empty path to an existing directory, trimming trailing
      // slashes and backslashes. A missing or unset folder leaves the property out instead of
      // writing it empty.
      void SetPathProperty(string propertyName, [CanBeNull] string path)
      {
        if (!path.IsNullOrEmpty() && Directory.Exists(path))
          properties[propertyName] = path.TrimEnd('/', '\\');
      }

      var javaDevelopmentKitPath = myXamarinSettingsProvider.JavaDevelopmentKitPath.Value;
      SetPathProperty("JavaSdkDirectory", javaDevelopmentKitPath);

      if (!hasAnyXamarinAndroidTfm)
        return properties;

      var androidSdkPath = myXamarinSettingsProvider.AndroidSdkPath.Value;
      var androidNdkPath = myXamarinSettingsProvider.AndroidNdkPath.Value;
      var androidPreserveDataAndCacheBetweenDeploys =
        myXamarinSettingsProvider.AndroidPreserveDataAndCacheBetweenDeploys;
      var androidUseManagedDesignTimeResourceGenerator =
        myXamarinSettingsProvider.AndroidUseManagedDesignTimeResourceGenerator;

      SetPathProperty("AndroidSdkDirectory", androidSdkPath);
      SetPathProperty("AndroidNdkDirectory", androidNdkPath);
      // Always written for Android, as the bool's string form. The resource generator flag, by
      // contrast, is written only when true and is otherwise left absent.
      properties["AndroidPreserveUserData"] = androidPreserveDataAndCacheBetweenDeploys.ToString();
      if (androidUseManagedDesignTimeResourceGenerator)
        properties["AndroidUseManagedDesignTimeResourceGenerator"] = true.ToString();

      return properties;
    }

    public MsBuildProperties TryGetProjectProperties(IProject project,
      IReadOnlyDictionary<string, string> existingProperties,
      RunConfigurationOverride runConfigurationOverride,
      BuildPurpose buildPurpose,
      bool isConsoleBuild,
      bool buildsWholeSolution)
    {
      // Non-Android projects get null and no properties from this provider.
      if (!project.IsXamarinAndroid())
        return null;

      var rdRunConfiguration = RunConfiguration;
      return MsBuildPropertiesUtils.CreatePropertiesForProjectInRunConfiguration(project,
        existingProperties,
        runConfigurationOverride,
        rdRunConfiguration,
        buildPurpose,
        isConsoleBuild,
        buildsWholeSolution,
        static targetFrameworkId => targetFrameworkId.IsXamarinAndroid,
        properties =>
        {
          // The build purpose decides BuildingInsideVisualStudio: an IDE build sets it to true, a
          // console build leaves it unset, and run and test builds set it to false. Any other
          // purpose throws.
          switch (buildPurpose)
          {
            case BuildPurpose.Build:
              if (!isConsoleBuild)
                properties["BuildingInsideVisualStudio"] = true.ToString();
              break;
            case BuildPurpose.Run:
            case BuildPurpose.Test:
              properties["BuildingInsideVisualStudio"] = false.ToString();
              break;
            default:
              throw new ArgumentOutOfRangeException(nameof(buildPurpose), buildPurpose, null);
          }
        });
    }
  }
}
