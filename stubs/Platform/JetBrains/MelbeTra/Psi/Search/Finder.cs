// Stand-in for the vendor platform's finder: the stand-in's code model has no syntax trees and knows no
// base types and no overriding members, so a search finds nothing.
using JetBrains.Application.Progress;
using JetBrains.MelbeTra.Psi.Resolve;

namespace JetBrains.MelbeTra.Psi.Search
{
  public class Finder : IFinder
  {
    public IReference[] FindAllReferences(IDeclaredElement element) => System.Array.Empty<IReference>();

    public void FindImplementingMembers(IOverridableMember member, ISearchDomain searchDomain, FindResultConsumer consumer, bool searchInheritors,
      IProgressIndicator progress)
    {
    }

    public void FindInheritors(ITypeElement typeElement, IFindResultConsumer<IDeclaredElement> consumer, IProgressIndicator progress)
    {
    }

    public void FindImplementingMembers(IOverridableMember member, ITypeElement inType, ISubstitution substitution, IFindResultConsumer<IDeclaredElement> consumer,
      SearchImplementorsPattern pattern, IProgressIndicator progress)
    {
    }
  }
}
