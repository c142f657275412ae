// Stand-in for the vendor platform's groupings of the explorer's tree (by project, then class).
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.Explorer
{
  public static class UnitTestExplorerTreeGroupings
  {
    public static IUnitTestTreeGroupProviderMarker[] GetBrowserProviders(ISolution solution) => UnitTestSessionTreeGroupings.Providers;
  }
}
