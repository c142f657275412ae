// Stand-in for the vendor platform's occurrence of a declaration, which navigation opens at its name.
using JetBrains.Application.UI.PopupLayout;
using JetBrains.IDE;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Occurrences.OccurrenceInformation
{
  public sealed class DeclarationOccurrence : IOccurrence
  {
    public DeclarationOccurrence(IDeclaration declaration) { Declaration = declaration; }

    public IDeclaration Declaration { get; }

    public string DumpToString() => Declaration.DeclaredElement?.ShortName ?? Declaration.GetText();

    public bool Navigate(ISolution solution, PopupWindowContextSource windowContext, bool transferFocus, TabOptions tabOptions = TabOptions.Default) =>
      NavigationManager.GetInstance(solution).Navigate(new TextNavigationPoint(Declaration.GetSourceFile(), Declaration.GetNameDocumentRange().TextRange),
        NavigationOptions.FromWindowContext(windowContext, DumpToString(), transferFocus, tabOptions));
  }
}
