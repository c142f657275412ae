/*
 * Builds the TargetiOSDevice MSBuild property from the Apple device currently selected in the
 * Xamarin protocol model. It returns an empty dictionary when no device is selected or the
 * device's architecture is not recognised. The architecture is matched, ignoring case, first
 * against the known architectures and then against a table that maps unsupported names to a
 * substitute. On an Arm64 macOS process, a non-simulator architecture combined with an
 * iPhoneSimulator platform gets the simulator architectures appended. The device fields are then
 * written into a property-list document, and that document's text, without its first two lines,
 * becomes the property value.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.DataFlow;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.MSBuild.Extensibility;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Backend.Features.Xamarin.Mac;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Collections;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder.PropertiesProviders.Xamarin
{
  [SolutionInstanceComponent]
  public class XamarinIOsBuildCustomPropertiesProvider : IMsBuildCustomPropertiesProvider
  {
    private readonly ISolution mySolution;
    private readonly ILogger myLogger;
    private readonly XamarinFeaturesModel myXamarinFeaturesModel;

    public XamarinIOsBuildCustomPropertiesProvider(ISolution solution, ILogger logger)
    {
      mySolution = solution;
      myLogger = logger;
      myXamarinFeaturesModel = solution.GetProtocolSolution().GetXamarinFeaturesModel();
    }

    public IDictionary<string, string> GetProperties()
    {
      var sdkProperties = new HashMap<string, string>();
      var device = myXamarinFeaturesModel.CurrentAppleDevice.Maybe.ValueOrDefault;
      if (device != null)
      {
        // The first lookup keeps the matched name itself, while the second maps an unsupported
        // name to its Item2 substitute. If neither list matches, architecture stays null and the
        // warning branch below runs.
        var architecture = MaciosUtils.Architectures.SingleItem(x => x.Equals(device.Architecture, System.StringComparison.OrdinalIgnoreCase))
                           ?? MaciosUtils.UnsupportedArchitectures.SingleItem(x => x.Item1.Equals(device.Architecture, System.StringComparison.OrdinalIgnoreCase))?.Item2;
        if (architecture != null)
        {
          if (JetRuntimeId.ProcessRuntimeId == JetRuntimeId.MacOsArm64 && !MaciosUtils.SimulatorArchitectures.Contains(architecture))
          {
            // If the solution mark or its active configuration is missing, or is not a
            // SolutionConfigurationAndPlatform, this is null and only a warning is logged; the
            // architecture is left unchanged.
            var configurationWrapper = mySolution.GetSolutionMark()?.ActiveConfigurationAndPlatform as SolutionConfigurationAndPlatform;
            if (configurationWrapper != null)
            {
              if (configurationWrapper.Platform.Equals("iPhoneSimulator", System.StringComparison.OrdinalIgnoreCase))
              {
                myLogger.Warn($"Active solution configuration and platform = {configurationWrapper}, " +
                              $"OS is {PlatformUtil.RuntimePlatform}, but the architecture of target device is {architecture}." +
                              $"Patching it in order to support device specific builds");
                // For example, device architecture X with simulator architectures A and B becomes
                // "X, A, B".
                architecture += ", " + string.Join(", ", MaciosUtils.SimulatorArchitectures);
                myLogger.Info( $"Result architecture is {architecture}");
              }
            }
            else
            {
              myLogger.Warn($"Unable to get active configuration and platform for solution {mySolution}");
            }
          }

          var rootDictionary = new PFileDocument();
          rootDictionary.Add(
            "device",
            new PDictionary(
              new Dictionary<string, PValue>
              {
                {"architecture", new PString(architecture)},
                {"model", new PString(device.Model.Replace(',', '.'))},
                {"os", new PString(device.Os)},
                {"os-version", new PString(device.OsVersion.Replace(',', '.'))}
              }));

          // Skip(2) drops the first two lines of the written text, and joining with an empty
          // separator removes the line breaks. The property value is therefore one line holding
          // the rest of the document.
          var deviceProperties = rootDictionary.WriteToString().SplitByNewLine().Skip(2);
          var deviceInfo = string.Join(string.Empty, deviceProperties);
          myLogger.Verbose($"Device information: {deviceInfo}");
          sdkProperties["TargetiOSDevice"] = deviceInfo;
        }
        else
        {
          myLogger.Warn($"Unknown device architecture: {device.Architecture}, device specific build will be disabled");
        }
      }
      return sdkProperties;
    }
  }
}
