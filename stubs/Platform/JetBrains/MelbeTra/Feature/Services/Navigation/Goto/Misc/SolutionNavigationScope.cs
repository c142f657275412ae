// Stand-in for the vendor platform's SolutionNavigationScope: where a search by name looks.
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.Filters;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Goto.Misc
{
  public class SolutionNavigationScope
  {
    public SolutionNavigationScope(ISolution solution, bool searchInLibraries, INavigationProviderFilter filter)
    {
      Solution = solution;
      SearchInLibraries = searchInLibraries;
      Filter = filter;
    }

    public ISolution Solution { get; }
    public bool SearchInLibraries { get; }
    public INavigationProviderFilter Filter { get; }
  }
}
