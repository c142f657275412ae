using JetBrains.dotCover.Workspace.Contract.Filtering;

namespace JetBrains.dotCover.Interactive.Core.FilterManagement.Model.Interface
{
  /// <summary>
  /// The coverage filters and the attribute filters that the settings hold.
  /// </summary>
  public interface IFilterSettingsAccessor
  {
    CoverageFilterSet GetCoverageFilters();
    AttributeFilterSet GetAttributeFilters();
  }
}
