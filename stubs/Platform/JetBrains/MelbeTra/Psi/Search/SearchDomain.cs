// Stand-in for the vendor platform's search domains: the whole solution, or a set of modules.
using System.Collections.Generic;
using System.Linq;
using JetBrains.MelbeTra.Psi.Modules;

namespace JetBrains.MelbeTra.Psi.Search
{
  public sealed class SearchDomain : ISearchDomain
  {
    private readonly HashSet<IPsiModule> myModules;

    public SearchDomain(bool solutionWide, IEnumerable<IPsiModule> modules)
    {
      IsSolutionWide = solutionWide;
      myModules = new HashSet<IPsiModule>(modules);
    }

    public bool IsSolutionWide { get; }
    public bool Contains(IPsiModule module) => IsSolutionWide || module != null && myModules.Contains(module);

    public ISearchDomain Union(ISearchDomain other) => other is SearchDomain domain
      ? new SearchDomain(IsSolutionWide || domain.IsSolutionWide, myModules.Concat(domain.myModules))
      : new SearchDomain(true, myModules);
  }
}
