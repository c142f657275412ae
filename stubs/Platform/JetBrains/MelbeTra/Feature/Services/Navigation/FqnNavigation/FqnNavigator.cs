// Stand-in for the vendor platform's FqnNavigator: finds the elements of the code model that a fully
// qualified name names (a type, or the members of that name of a type) and navigates to their
// declarations; both answer how many it found.
using JetBrains.Application.UI.PopupLayout;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.FqnNavigation
{
  [SolutionComponent]
  public class FqnNavigator
  {
    private readonly ISolution mySolution;

    public FqnNavigator(ISolution solution) { mySolution = solution; }

    public int IsElementDeclared(Element element) => Find(element).Count;

    /// <summary>The first element that the name names; null when there is none.</summary>
    public IDeclaredElement GetDeclaredElement(Element element) => Find(element).FirstOrDefault();

    public int NavigateTo(Element element)
    {
      var declarations = Find(element).SelectMany(found => found.GetDeclarations()).ToList();
      var first = declarations.FirstOrDefault();
      if (first != null)
        NavigationManager.GetInstance(mySolution).Navigate(new TextNavigationPoint(first.GetSourceFile(), first.GetNameDocumentRange().TextRange),
          NavigationOptions.FromWindowContext(new PopupWindowContextSource(), element.Fqn));
      return declarations.Count;
    }

    private IList<IDeclaredElement> Find(Element element)
    {
      var scope = mySolution.GetPsiServices().Symbols.GetSymbolScope(LibrarySymbolScope.FULL, true);
      if (element.Kind != ElementKind.Member && scope.GetTypeElementByCLRName(element.Fqn) is { } type) return new IDeclaredElement[] { type };
      var dot = element.Fqn.LastIndexOf('.');
      var container = element.Kind == ElementKind.Type || dot < 0 ? null : scope.GetTypeElementByCLRName(element.Fqn.Substring(0, dot));
      return container == null ? new IDeclaredElement[0] : container.GetMembers().Where(member => member.ShortName == element.Fqn.Substring(dot + 1)).ToList();
    }
  }
}
