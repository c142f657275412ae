// Stand-in for the vendor platform's ISearchDomain: where a search looks: the whole solution, or some modules.
using JetBrains.MelbeTra.Psi.Modules;

namespace JetBrains.MelbeTra.Psi.Search
{
  public interface ISearchDomain
  {
    bool IsSolutionWide { get; }
    bool Contains(IPsiModule module);
    ISearchDomain Union(ISearchDomain other);
  }
}
