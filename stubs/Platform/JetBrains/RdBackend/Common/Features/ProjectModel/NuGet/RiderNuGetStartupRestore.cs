// Stand-in for the vendor platform's NuGet startup restore: whether the NuGet options restore the
// missing packages when the solution opens. An option left to NuGet.Config takes the config's
// packageRestore values (`enabled` and `automatic`, each on unless the config turns it off).
using JetBrains.Application.Settings;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Configs;
using JetBrains.ProjectModel.NuGet.Options;
using NuGet.Configuration;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.NuGet
{
  [SolutionComponent]
  public class RiderNuGetStartupRestore
  {
    private readonly ISolution mySolution;
    private readonly NuGetConfigManager myConfigManager;

    public RiderNuGetStartupRestore(ISolution solution, NuGetConfigManager configManager)
    {
      mySolution = solution;
      myConfigManager = configManager;
    }

    public bool RestorePackagesOnStartup
    {
      get
      {
        var settings = mySolution.GetSettingsStore();
        return IsOn(settings.GetValue((NuGetOptions s) => s.ConfigRestoreEnabled), FromConfig("enabled")) &&
               IsOn(settings.GetValue((NuGetOptions s) => s.ConfigRestoreAuto), FromConfig("automatic"));
      }
    }

    private bool FromConfig(string key) =>
      !bool.TryParse(SettingsUtility.GetValueForAddItem(myConfigManager.Settings, "packageRestore", key), out var value) || value;

    private static bool IsOn(NuGetConfigRestoreOption option, bool config) =>
      option == NuGetConfigRestoreOption.FromNuGetConfig ? config : option == NuGetConfigRestoreOption.Enabled;
  }
}
