// Stand-in for the vendor platform's NuGet startup restore: whether the NuGet options restore the
// missing packages when the solution opens, and, once it is loaded, that restore (by the operator,
// with the SDK). An option left to NuGet.Config takes NuGet's restore consent (the config's
// packageRestore values).
using System.Linq;
using JetBrains.Application.Settings;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Configs;
using JetBrains.ProjectModel.NuGet.Operations;
using JetBrains.ProjectModel.NuGet.Options;
using JetBrains.ProjectModel.Tasks;
using JetBrains.Util;
using NuGet.PackageManagement;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.NuGet
{
  [SolutionComponent]
  public class RiderNuGetStartupRestore
  {
    private readonly ISolution mySolution;
    private readonly NuGetConfigManager myConfigManager;

    public RiderNuGetStartupRestore(ISolution solution, NuGetConfigManager configManager, NuGetOperator nuGetOperator,
      ISolutionLoadTasksScheduler scheduler, ILogger logger)
    {
      mySolution = solution;
      myConfigManager = configManager;
      scheduler.EnqueueTask(new SolutionLoadTask("NuGet startup restore", SolutionLoadTaskKinds.AfterDone, () =>
      {
        if (!RestorePackagesOnStartup || !solution.GetAllProjects().Any()) return;
        nuGetOperator.RestoreAsync(NuGetNotificationMode.Automatic, NuGetRestoreStrategy.All, "Restore on startup")
          .ContinueWith(restore => logger.Warn($"NuGet startup restore: {restore.Exception?.GetBaseException().Message}"),
            System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted);
      }));
    }

    public bool RestorePackagesOnStartup
    {
      get
      {
        var settings = mySolution.GetSettingsStore();
        var consent = new PackageRestoreConsent(myConfigManager.Settings);
        return IsOn(settings.GetValue((NuGetOptions s) => s.ConfigRestoreEnabled), consent.IsGranted) &&
               IsOn(settings.GetValue((NuGetOptions s) => s.ConfigRestoreAuto), consent.IsAutomatic);
      }
    }

    private static bool IsOn(NuGetConfigRestoreOption option, bool config) =>
      option == NuGetConfigRestoreOption.FromNuGetConfig ? config : option == NuGetConfigRestoreOption.Enabled;
  }
}
