/*
 * Tracks the Mono runtime that BuildToolUtils resolves from BuildToolSettings with help from the
 * runtime detector. The signal fires on any BuildToolSettings change, and MonoExePath only names
 * it.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Platform;
using JetBrains.Application.Settings;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.BuildTools;

namespace JetBrains.Rider.Backend.Features.Platforms.SettingsTracker
{
  [ShellComponent]
  public class MonoRuntimeSettingsTracker : SettingsTrackerBase<MonoRuntime>
  {
    [NotNull] private readonly MonoRuntimeDetector myMonoRuntimeDetector;

    public MonoRuntimeSettingsTracker(Lifetime lifetime, [NotNull] ISettingsStore settingsStore,
      [NotNull] SolutionInstanceSettingsTracker solutionInstanceSettingsTracker,
      [NotNull] MonoRuntimeDetector monoRuntimeDetector)
      : base(lifetime, settingsStore, solutionInstanceSettingsTracker, typeof (BuildToolSettings), "MonoExePath")
    {
      myMonoRuntimeDetector = monoRuntimeDetector;
    }

    protected override MonoRuntime GetSettingsValueFromStore(IContextBoundSettingsStore store, ISolution solution)
    {
      // The solution argument is ignored, so the shell value and the solution value differ only in
      // which contexts the bound store reads.
      return BuildToolUtils.GetMonoRuntimeFromSettings(Lifetime, store, myMonoRuntimeDetector);
    }
  }
}
