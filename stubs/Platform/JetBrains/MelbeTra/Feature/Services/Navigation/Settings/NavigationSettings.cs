// Stand-in for the vendor platform's NavigationSettings: the settings of navigation and search.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Settings
{
  [SolutionComponent]
  public class NavigationSettings
  {
    /// <summary>Whether a search with one result goes there at once.</summary>
    public bool GotoSingleUsageImmediately => true;
  }
}
