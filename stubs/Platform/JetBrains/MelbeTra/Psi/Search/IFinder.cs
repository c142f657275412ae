// Stand-in for the vendor platform's IFinder: finds the references to elements of the code.
using JetBrains.Application.Progress;
using JetBrains.MelbeTra.Psi.Resolve;

namespace JetBrains.MelbeTra.Psi.Search
{
  public interface IFinder
  {
    IReference[] FindAllReferences(IDeclaredElement element);
    IReference[] FindAllReferences(IDeclaredElement element, bool uiOnFindComplete) => FindAllReferences(element);

    /// <summary>Passes the consumer each member of the domain that implements or overrides the member.</summary>
    void FindImplementingMembers(IOverridableMember member, ISearchDomain searchDomain, FindResultConsumer consumer, bool searchInheritors,
      JetBrains.Application.Progress.IProgressIndicator progress);
    void FindInheritors(ITypeElement typeElement, IFindResultConsumer<IDeclaredElement> consumer, IProgressIndicator progress);
    void FindImplementingMembers(IOverridableMember member, ITypeElement inType, ISubstitution substitution, IFindResultConsumer<IDeclaredElement> consumer,
      SearchImplementorsPattern pattern, IProgressIndicator progress);
  }
}
