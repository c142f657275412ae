// Stand-in for the vendor platform's IFinder: finds the references to elements of the code.
using JetBrains.Application.Progress;
using JetBrains.MelbeTra.Psi.Resolve;

namespace JetBrains.MelbeTra.Psi.Search
{
  public interface IFinder
  {
    IReference[] FindAllReferences(IDeclaredElement element);
    IReference[] FindAllReferences(IDeclaredElement element, bool uiOnFindComplete) => FindAllReferences(element);
    /// <summary>The references to any of the elements (the stand-in's domain is the whole solution).</summary>
    IReference[] FindReferences(IDeclaredElement[] elements, ISearchDomain searchDomain, IProgressIndicator progress) =>
      System.Linq.Enumerable.ToArray(System.Linq.Enumerable.SelectMany(elements, FindAllReferences));
    /// <summary>The references to the element in the files of the domain's modules.</summary>
    /// <summary>Hands each reference to the elements in the domain to the consumer.</summary>
    void Find(IDeclaredElement[] elements, ISearchDomain domain, IFindResultConsumer<IReference> consumer, SearchPattern pattern, IProgressIndicator progress)
    {
      foreach (var element in elements)
      foreach (var reference in FindReferences(element, domain, progress))
        consumer.Consume(reference);
    }

    IReference[] FindReferences(IDeclaredElement element, ISearchDomain domain, IProgressIndicator progress) =>
      System.Array.FindAll(FindAllReferences(element), reference => domain.Contains(reference.GetTreeNode().GetSourceFile()?.PsiModule));

    /// <summary>Passes the consumer each member of the domain that implements or overrides the member.</summary>
    void FindImplementingMembers(IOverridableMember member, ISearchDomain searchDomain, FindResultConsumer consumer, bool searchInheritors,
      JetBrains.Application.Progress.IProgressIndicator progress);
    void FindInheritors(ITypeElement typeElement, IFindResultConsumer<IDeclaredElement> consumer, IProgressIndicator progress);
    /// <summary>Passes the consumer each inheritor found, as a result of an inherited element.</summary>
    void FindInheritors(ITypeElement typeElement, FindResultConsumer consumer, IProgressIndicator progress) =>
      FindInheritors(typeElement, new InheritorsConsumer(consumer), progress);
    void FindImplementingMembers(IOverridableMember member, ITypeElement inType, ISubstitution substitution, IFindResultConsumer<IDeclaredElement> consumer,
      SearchImplementorsPattern pattern, IProgressIndicator progress);
  }

  internal sealed class InheritorsConsumer : IFindResultConsumer<IDeclaredElement>
  {
    private readonly FindResultConsumer myConsumer;
    public InheritorsConsumer(FindResultConsumer consumer) => myConsumer = consumer;
    public void Consume(IDeclaredElement result) => myConsumer.Merge(new FindResultInheritedElement(result));
  }
}
