/*
 * Tracks the Android SDK path from XamarinSettings as a plain string, read either shell-wide or
 * for the current solution. The change signal reacts to any XamarinSettings change, not only to
 * this path.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Settings;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Settings.Xamarin;

namespace JetBrains.Rider.Backend.Features.Platforms.SettingsTracker
{
  [ShellComponent]
  public class AndroidSdkSettingsTracker : SettingsTrackerBase<string>
  {
    public AndroidSdkSettingsTracker([NotNull] Lifetime lifetime, [NotNull] ISettingsStore settingsStore,
      [NotNull] SolutionInstanceSettingsTracker solutionInstanceSettingsTracker)
      : base(lifetime, settingsStore, solutionInstanceSettingsTracker, typeof (XamarinSettings), "AndroidSdkPath")
    {
    }

    protected override string GetSettingsValueFromStore(IContextBoundSettingsStore store, ISolution solution)
    {
      return store.GetKey<XamarinSettings>().AndroidSdkPath;
    }
  }
}
