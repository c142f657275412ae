/*
 * Reads the coverage and attribute filter sets from the application-wide settings. Nothing is kept
 * between calls, so each call sees the settings as they are at that moment.
 */
using JetBrains.Application.Settings;
using JetBrains.dotCover.Interactive.Core.FilterManagement.Model;
using JetBrains.dotCover.Workspace.Contract.Filtering;
using JetBrains.ProjectModel;

namespace JetBrains.dotCover.RiderPlugin.Backend.UnitTesting.UnityPlugin.FilterProviders
{
  /// <summary>
  /// The coverage and attribute filters of the IDE's settings.
  /// </summary>
  [SolutionComponent]
  internal class RiderUnityFiltersProvider : IRiderUnityFiltersProvider
  {
    private readonly ISettingsStore mySettingsStore;

    public RiderUnityFiltersProvider(ISettingsStore settingsStore)
    {
      mySettingsStore = settingsStore;
    }

    /// <summary>
    /// The binding is transient and made again on each call, so later changes to the settings are
    /// picked up.
    /// </summary>
    public CoverageFilterSet GetCoverageFilters() => mySettingsStore.BindToContextTransient(ContextRange.ApplicationWide).GetCoverageFilters();

    public AttributeFilterSet GetAttributeFilters() => mySettingsStore.BindToContextTransient(ContextRange.ApplicationWide).GetAttributeFilters();
  }
}
