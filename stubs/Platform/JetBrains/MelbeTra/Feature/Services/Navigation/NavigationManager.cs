// Stand-in for the vendor platform's NavigationManager: navigates to navigation points (the IDE's
// host decides how: PerformNavigate) and asks the navigation providers of a target for its points.
using JetBrains.ProjectModel;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.MelbeTra.Feature.Services.Navigation
{
  public abstract class NavigationManager
  {
    public abstract ISolution Solution { get; }

    public static NavigationManager GetInstance(ISolution solution) => solution.GetComponent<NavigationManager>();

    public bool Navigate(INavigationPoint point, NavigationOptions options) => PerformNavigate(point, options);

    protected abstract bool PerformNavigate(INavigationPoint point, NavigationOptions options);

    public IEnumerable<INavigationPoint> GetNavigationPoints<TProvider, TTarget>(TTarget target) where TProvider : class, INavigationProvider<TTarget> =>
      Solution.GetComponents(typeof(TProvider)).Cast<TProvider>().Where(provider => provider.IsApplicable(target)).SelectMany(provider => provider.CreateNavigationPoints(target)).ToList();
  }
}
