// Stand-in for the vendor platform's IFinder: the code model's searches of inheritors and implementations.
using JetBrains.Application.Progress;
using JetBrains.MelbeTra.Psi.Resolve;

namespace JetBrains.MelbeTra.Psi.Search
{
  public interface IFinder
  {
    void FindInheritors(ITypeElement typeElement, IFindResultConsumer<IDeclaredElement> consumer, IProgressIndicator progress);
    void FindImplementingMembers(IOverridableMember member, ITypeElement inType, ISubstitution substitution, IFindResultConsumer<IDeclaredElement> consumer,
      SearchImplementorsPattern pattern, IProgressIndicator progress);
  }
}
