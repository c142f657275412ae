// Stand-in for the vendor platform's SearchDeclaredElementUsagesRequest: the usages of an element in a domain, as the
// code model's finder finds its references.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Progress;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Search;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Requests
{
  public class SearchDeclaredElementUsagesRequest : SearchRequest
  {
    private readonly IDeclaredElement myElement;
    private readonly ISearchDomain myDomain;

    /// <summary>
    /// The pattern is ignored in this stub, so Search always returns every reference the finder
    /// gives, whereas the platform's request uses the pattern to choose what it searches for.
    /// </summary>
    public SearchDeclaredElementUsagesRequest(IDeclaredElement element, SearchPattern pattern, ISearchDomain domain)
    {
      myElement = element;
      myDomain = domain;
    }

    public override string Title => "Usages of " + myElement.ShortName;
    public override ISolution Solution => myElement.GetPsiServices().Solution;
    public IReadOnlyList<IDeclaredElementEnvoy> SearchTargets => new IDeclaredElementEnvoy[] { new DeclaredElementEnvoy<IDeclaredElement>(myElement) };

    public override ICollection<IOccurrence> Search() => Search(NullProgressIndicator.Create());

    public ICollection<IOccurrence> Search(IProgressIndicator progress) =>
      myElement.GetPsiServices().Finder.FindReferences(myElement, myDomain, progress)
        .Select(reference => (IOccurrence)new ReferenceOccurrence(reference.GetTreeNode().GetContainingNode<IDeclaration>()?.DeclaredElement as ITypeMember,
          reference.GetTreeNode().GetContainingNode<ITypeDeclaration>()?.DeclaredElement))
        .ToList();
  }
}
