using JetBrains.dotCover.Workspace.Contract.Filtering;

namespace JetBrains.dotCover.RiderPlugin.Backend.UnitTesting.UnityPlugin.FilterProviders
{
  /// <summary>
  /// The filters of the coverage of the game editor that the coverage service starts.
  /// </summary>
  internal interface IRiderUnityFiltersProvider
  {
    CoverageFilterSet GetCoverageFilters();
    AttributeFilterSet GetAttributeFilters();
  }
}
