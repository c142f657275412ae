/*
 * Base for typed settings values read either shell-wide or for the solution held by
 * SolutionInstanceSettingsTracker. Each read binds a transient store and asks the subclass to
 * compute the value. HasChanged fires on changes to the settings key and whenever the tracked
 * solution is set or cleared.
 */
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.Application.Settings;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;

namespace JetBrains.Rider.Backend.Features.Platforms.SettingsTracker
{
  public abstract class SettingsTrackerBase<T>
  {
    [NotNull] private readonly ISettingsStore mySettingsStore;
    [NotNull] private readonly SolutionInstanceSettingsTracker mySolutionInstanceSettingsTracker;

    protected SettingsTrackerBase(Lifetime lifetime, [NotNull] ISettingsStore settingsStore,
      [NotNull] SolutionInstanceSettingsTracker solutionInstanceSettingsTracker, System.Type settingsKey, string entryName)
    {
      Lifetime = lifetime;
      mySettingsStore = settingsStore;
      mySolutionInstanceSettingsTracker = solutionInstanceSettingsTracker;
      // Example: XamarinSettings with AndroidSdkPath gives
      // XamarinSettings.AndroidSdkPath::HasChanged. The subscription below covers the whole key,
      // so entryName only names the signal.
      HasChanged = new SimpleSignal(settingsKey.Name + "." + entryName + "::HasChanged");
      settingsStore.AdviseChange(lifetime, new SettingsKey(settingsKey), HasChanged.Fire);
      solutionInstanceSettingsTracker.HasChanged.Advise(lifetime, HasChanged.Fire);
    }

    public Lifetime Lifetime { get; }

    [NotNull] public ISimpleSignal HasChanged { get; }

    [CanBeNull]
    public T ForShell
    {
      get
      {
        // Both context callbacks return no contexts, so no solution context is bound, and
        // subclasses receive a null solution.
        IContextBoundSettingsStore contextBoundSettingsStore = mySettingsStore.BindToContextTransient(
          ContextRange.Custom(
            (l, contexts) => contexts.Empty,
            (l, contexts) => contexts.Empty)
          );
        return GetSettingsValueFromStore(contextBoundSettingsStore, null);
      }
    }

    [CanBeNull]
    public T ForSolution
    {
      get
      {
        ISolution solutionOrNull = mySolutionInstanceSettingsTracker.Solution;
        // With no tracked solution the result is default(T), which is null for reference types,
        // and the store is not touched.
        if (solutionOrNull == null)
          return default(T);
        IContextBoundSettingsStore contextBoundSettingsStore = mySettingsStore.BindToContextTransient(
          ContextRange.Smart(solutionOrNull.ToDataContext())
          );
        return GetSettingsValueFromStore(contextBoundSettingsStore, solutionOrNull);
      }
    }

    protected abstract T GetSettingsValueFromStore(IContextBoundSettingsStore store, ISolution solution);
  }
}
