// Stand-in for the vendor platform's SearchSymbolReferencedCodeRequest: the code that an element's declarations
// reference, as the references of their trees resolve (the stand-in code model has no trees, so it finds none).
using System.Collections.Generic;
using System.Linq;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Features.Navigation.Features.FindReferencedCode
{
  public class SearchSymbolReferencedCodeRequest : SearchRequest
  {
    private readonly IDeclaredElement myElement;

    public SearchSymbolReferencedCodeRequest(IDeclaredElement element) => myElement = element;

    public override string Title => "Code referenced by " + myElement.ShortName;
    public override ISolution Solution => myElement.GetPsiServices().Solution;

    public override ICollection<IOccurrence> Search() =>
      myElement.GetDeclarations().Select(declaration => declaration.DeclaredElement).Where(element => element != null && !Equals(element, myElement))
        .Select(element => (IOccurrence)new DeclaredElementOccurrence(element)).ToList();
  }
}
