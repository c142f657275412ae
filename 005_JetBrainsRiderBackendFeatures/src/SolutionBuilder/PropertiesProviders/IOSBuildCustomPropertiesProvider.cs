/*
 * Supplies MSBuild properties for Xamarin Mac and iOS builds. At the global level, it acts when
 * the target frameworks include an older Xamarin iOS one and a device is selected in the protocol
 * model. It then resolves the device architecture, serializes the device description as a
 * property-list fragment and stores it in TargetiOSDevice. Per project, a shared helper builds
 * properties from the current run configuration, and this class turns code signing off for plain
 * builds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.ProjectModel.MSBuild.Extensibility;
using JetBrains.ProjectModel.MSBuild.Models;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations;
using JetBrains.Rider.Backend.Features.ProjectModel.Xamarin;
using JetBrains.Rider.Backend.Features.SolutionBuilder.Util;
using JetBrains.Rider.Backend.Features.Xamarin.Mac;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using BuildPurpose = JetBrains.ProjectModel.Features.SolutionBuilders.BuildPurpose;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder.PropertiesProviders
{
  /// <summary>iOS-specific global and project build properties.</summary>
  [SolutionInstanceComponent(Instantiation.DemandAnyThreadSafe)]
  public sealed class IOSBuildCustomPropertiesProvider : IMsBuildCustomPropertiesProvider
  {
    private readonly ISolution mySolution;
    private readonly ILogger myLogger;
    private readonly XamarinFeaturesModel myXamarinFeaturesModel;

    public int Priority => 20;

    [CanBeNull]
    private RdRunConfiguration RunConfiguration => myXamarinFeaturesModel.CurrentRunConfiguration.Maybe.ValueOrDefault;

    public IOSBuildCustomPropertiesProvider(ISolution solution, ILogger logger)
    {
      mySolution = solution;
      myLogger = logger;
      myXamarinFeaturesModel = solution.GetProtocolSolution().GetXamarinFeaturesModel();
    }

    public IReadOnlyDictionary<string, string> GetGlobalProperties(IReadOnlyCollection<TargetFrameworkId> targetFrameworkIds)
    {
      var properties = new Dictionary<string, string>();
      // An empty list passes this check, but AddOldXamarinProperties then returns at once because
      // All on an empty list is true, so no property is added.
      if (targetFrameworkIds.Any() && targetFrameworkIds.All(targetFrameworkId => !targetFrameworkId.IsXamarinMacios))
        return properties;

      AddOldXamarinProperties(targetFrameworkIds, properties);
      return properties;
    }

    private void AddOldXamarinProperties([NotNull] IReadOnlyCollection<TargetFrameworkId> targetFrameworkIds,
                                         [NotNull] IDictionary<string, string> properties)
    {
      // Only older Xamarin iOS frameworks get the device property; lists without one return here
      // with nothing added.
      if (targetFrameworkIds.All(static targetFrameworkId => !targetFrameworkId.IsOldXamarinIOS))
        return;

      // If no device is selected, or its architecture cannot be resolved, the property is omitted
      // instead of being written empty.
      var device = myXamarinFeaturesModel.CurrentAppleDevice.Maybe.ValueOrDefault;
      if (device == null)
        return;

      var architecture = GetArchitecture(device);
      if (architecture.IsNullOrEmpty())
        return;

      var deviceSpec = GenerateTargetIOSDevice(architecture, device);
      myLogger.Verbose($"Device information: {deviceSpec}");

      properties["TargetiOSDevice"] = deviceSpec;
    }

    [CanBeNull]
    private string GetArchitecture([NotNull] RdAppleDevice device)
    {
      // Matches the device architecture case-insensitively against the supported list first.
      // Failing that, it looks the reported name up in the unsupported pairs and takes the value
      // held in the pair's second item. Null from both lookups means the architecture is unknown.
      var architecture = MaciosUtils.Architectures.SingleItem(x =>
                           x.Equals(device.Architecture, StringComparison.OrdinalIgnoreCase))
                         ?? MaciosUtils.UnsupportedArchitectures.SingleItem(x =>
                             x.Item1.Equals(device.Architecture, StringComparison.OrdinalIgnoreCase))
                           ?.Item2;

      if (architecture == null)
      {
        myLogger.Warn(
          $"Unknown device architecture: {device.Architecture}, device specific build will be disabled");
        return null;
      }

      // Applies on an Apple Silicon host when the architecture is not a simulator one and the
      // active solution platform is iPhoneSimulator. The simulator architectures are then appended
      // as a comma-separated list. Example: architecture A with simulator architectures S1 and S2
      // becomes "A, S1, S2".
      if (JetRuntimeId.ProcessRuntimeId == JetRuntimeId.MacOsArm64 &&
          !MaciosUtils.SimulatorArchitectures.Contains(architecture))
      {
        var activeConfiguration =
          mySolution.GetSolutionMark()?.ActiveConfigurationAndPlatform as SolutionConfigurationAndPlatform;
        if (activeConfiguration != null)
        {
          if (activeConfiguration.Platform.Equals("iPhoneSimulator", StringComparison.OrdinalIgnoreCase))
          {
            myLogger.Warn(
              $"Active solution configuration and platform = {activeConfiguration}, " +
              $"OS is {PlatformUtil.RuntimePlatform}, but the architecture of target device is {architecture}." +
              "Patching it in order to support device specific builds");
            architecture +=
              $", {string.Join(", ", MaciosUtils.SimulatorArchitectures)}";

            myLogger.Info($"Result architecture is {architecture}");
          }
        }
        else
        {
          // Without an active configuration, the architecture is returned unpatched.
          myLogger.Warn($"Unable to get active configuration and platform for solution {mySolution}");
        }
      }

      return architecture;
    }

    private static string GenerateTargetIOSDevice(string architecture, RdAppleDevice device)
    {
      // Builds a property-list document holding one device dictionary. Commas in the model and the
      // OS version become dots, so a model "X1,2" is written as "X1.2".
      var fileDocument = new PFileDocument();

      fileDocument
        .Add("device",
          new PDictionary(new Dictionary<string, PValue>
          {
            {"architecture", new PString(architecture)},
            {"model", new PString(device.Model.Replace(',', '.'))},
            {"os", new PString(device.Os)},
            {"os-version", new PString(device.OsVersion.Replace(',', '.'))}
          }));

      // Splits the serialized document into lines, drops the first two and joins the rest with no
      // separator, which gives a single-line value.
      return StringUtil.SplitByNewLine(fileDocument.WriteToString())
          .Skip(2).AggregateString(string.Empty);
    }

    public MsBuildProperties TryGetProjectProperties(IProject project,
      IReadOnlyDictionary<string, string> existingProperties,
      RunConfigurationOverride runConfigurationOverride,
      BuildPurpose buildPurpose,
      bool isConsoleBuild,
      bool buildsWholeSolution)
    {
      // Only Xamarin Mac/iOS projects are handled; all other projects get null.
      if (!project.IsXamarinMacios())
        return null;

      var rdRunConfiguration = RunConfiguration;
      return MsBuildPropertiesUtils.CreatePropertiesForProjectInRunConfiguration(project,
        existingProperties,
        runConfigurationOverride,
        rdRunConfiguration,
        buildPurpose,
        isConsoleBuild,
        buildsWholeSolution,
        static targetFrameworkId => targetFrameworkId.IsXamarinMacios,
        properties =>
        {
          // Code signing is turned off for plain builds only; run and test builds get no
          // EnableCodeSigning value from this callback.
          if (buildPurpose == BuildPurpose.Build)
            properties["EnableCodeSigning"] = false.ToString();
        });
    }
  }
}
