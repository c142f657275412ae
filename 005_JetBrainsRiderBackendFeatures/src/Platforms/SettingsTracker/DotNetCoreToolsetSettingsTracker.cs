/*
 * Tracks the .NET Core toolset that BuildToolUtils derives from BuildToolSettings. It passes the
 * solution directory when a solution is given and null for the shell-wide value. The signal fires
 * on any BuildToolSettings change; DotNetCliExePath only names it.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Settings;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.BuildTools;

namespace JetBrains.Rider.Backend.Features.Platforms.SettingsTracker
{
  [ShellComponent]
  public class DotNetCoreToolsetSettingsTracker : SettingsTrackerBase<DotNetCoreToolset>
  {
    public DotNetCoreToolsetSettingsTracker(Lifetime lifetime, [NotNull] ISettingsStore settingsStore,
      [NotNull] SolutionInstanceSettingsTracker solutionInstanceSettingsTracker)
      : base(lifetime, settingsStore, solutionInstanceSettingsTracker, typeof (BuildToolSettings), "DotNetCliExePath")
    {
    }

    protected override DotNetCoreToolset GetSettingsValueFromStore(IContextBoundSettingsStore store, ISolution solution)
    {
      return BuildToolUtils.GetDotNetCoreToolsetFromSettings(Lifetime, store, solution?.SolutionDirectory);
    }
  }
}
