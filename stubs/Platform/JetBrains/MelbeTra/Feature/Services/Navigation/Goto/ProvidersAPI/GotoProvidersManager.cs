// Stand-in for the vendor platform's GotoProvidersManager: the goto providers of the solution.
using System.Collections.Generic;
using System.Linq;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI
{
  [SolutionComponent]
  public class GotoProvidersManager
  {
    private readonly IEnumerable<IGotoProvider> myProviders;

    public GotoProvidersManager(IEnumerable<IGotoProvider> providers) { myProviders = providers; }

    public IEnumerable<T> GetAllGotoProviders<T>() where T : IGotoProvider => myProviders.OfType<T>();
  }
}
