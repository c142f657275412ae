/*
 * Reads the coverage and attribute filters from the application-wide settings. Each call binds the
 * store anew and parses the stored text through FilteringSettingsEx.
 */
using JetBrains.Application.Settings;
using JetBrains.dotCover.Interactive.Core.FilterManagement.Model.Interface;
using JetBrains.dotCover.Workspace.Contract.Filtering;
using JetBrains.ProjectModel;

namespace JetBrains.dotCover.Interactive.Core.FilterManagement.Model
{
  /// <summary>
  /// Reads the filters of the application's settings (where the filters kept before are migrated).
  /// </summary>
  [SolutionComponent]
  public class FilterSettingsAccessor : IFilterSettingsAccessor
  {
    private readonly ISettingsStore mySettingsStore;

    public FilterSettingsAccessor(ISettingsStore settingsStore) => mySettingsStore = settingsStore;

    /// <summary>
    /// The transient binding is made per call and not kept, so each read sees the settings as they
    /// are at that moment.
    /// </summary>
    public CoverageFilterSet GetCoverageFilters() => mySettingsStore.BindToContextTransient(ContextRange.ApplicationWide).GetCoverageFilters();

    public AttributeFilterSet GetAttributeFilters() => mySettingsStore.BindToContextTransient(ContextRange.ApplicationWide).GetAttributeFilters();
  }
}
