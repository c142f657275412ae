/*
 * Picks the .NET Core CLI and the Mono runtime for a platforms context from settings trackers:
 * when the context carries a solution toolset the solution-level settings are used, otherwise the
 * shell-level ones. On Windows the Mono service does nothing: it keeps no tracker, forwards no
 * changes and reports no runtime.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Platform;
using JetBrains.Application.platforms;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.Platforms;
using JetBrains.ProjectModel.Platforms.Services;
using JetBrains.Rider.Backend.Features.Platforms.SettingsTracker;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Platforms
{
  [ShellComponent]
  public class RiderDotNetCoreRuntimeService : DotNetCoreRuntimeService
  {
    [NotNull] private readonly DotNetCoreToolsetSettingsTracker myDotNetCoreToolsetSettingsTracker;

    public RiderDotNetCoreRuntimeService(DotNetCoreToolsetSettingsTracker tracker) => myDotNetCoreToolsetSettingsTracker = tracker;

    public override IDotNetCoreCli GetCurrentDotNetCoreCli(PlatformsContext context)
    {
      // Either tracker value may be null; the null-conditional then yields a null CLI instead of
      // throwing.
      var toolsetData = context.SolutionToolset != null ? myDotNetCoreToolsetSettingsTracker.ForSolution : myDotNetCoreToolsetSettingsTracker.ForShell;
      return toolsetData?.Cli;
    }
  }

  [ShellComponent]
  public class RiderMonoRuntimeService : MonoRuntimeService
  {
    private readonly MonoRuntimeSettingsTracker myTracker;

    public RiderMonoRuntimeService(Lifetime lifetime, MonoRuntimeSettingsTracker tracker) : base(lifetime)
    {
      // On Windows myTracker stays null; GetCurrentMonoRuntime returns before touching it, so both
      // Windows checks must stay in step.
      if (PlatformUtil.IsRunningUnderWindows) return;

      myTracker = tracker;
      // Tracker changes are forwarded into the inherited HasChanged signal for the component's
      // lifetime.
      myTracker.HasChanged.FlowInto(lifetime, HasChanged);
    }

    public override MonoRuntime GetCurrentMonoRuntime(PlatformsContext context)
    {
      if (PlatformUtil.IsRunningUnderWindows) return null;

      return context.SolutionToolset == null ? myTracker.ForShell : myTracker.ForSolution;
    }
  }
}
