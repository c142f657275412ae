/*
 * Each change reported by the NuGet config manager triggers a restore of all projects with
 * notifications always shown. The subscription ends with the component's lifetime.
 */
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Configs;
using JetBrains.ProjectModel.NuGet.Logging;
using JetBrains.ProjectModel.NuGet.Operations;

namespace JetBrains.Rider.Backend.Features.NuGet
{
  [SolutionComponent]
  public class RiderNuGetConfigListener
  {
    public RiderNuGetConfigListener(Lifetime lifetime, NuGetConfigManager configManager, NuGetOperator nuGetOperator)
    {
      configManager.OnChangesInConfig.Advise(lifetime, _ => nuGetOperator.RestoreAsync(NuGetNotificationMode.Always, NuGetRestoreStrategy.All, "Changes in NuGet.Config"));
    }
  }
}
