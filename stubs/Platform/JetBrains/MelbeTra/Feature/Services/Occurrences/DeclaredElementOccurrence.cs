// Stand-in for the vendor platform's DeclaredElementOccurrence: an element of the code that a search
// found, which navigation opens at its first declaration.
using System.Linq;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.IDE;
using JetBrains.MelbeTra.Feature.Services.Occurrences.OccurrenceInformation;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public class DeclaredElementOccurrence : IOccurrence
  {
    public DeclaredElementOccurrence(IDeclaredElement element) { OccurrenceElement = new Envoy(element); }

    public IDeclaredElementEnvoy OccurrenceElement { get; }
    /// <summary>The element the occurrence shows (the one found).</summary>
    public IDeclaredElementEnvoy DisplayElement => OccurrenceElement;
    public OccurrencePresentationOptions PresentationOptions { get; set; } = new OccurrencePresentationOptions();

    public string DumpToString() => OccurrenceElement.GetValidDeclaredElement()?.ShortName;

    public bool Navigate(ISolution solution, PopupWindowContextSource windowContext, bool transferFocus, TabOptions tabOptions = TabOptions.Default)
    {
      var declaration = OccurrenceElement.GetValidDeclaredElement()?.GetDeclarations().FirstOrDefault();
      return declaration != null && new DeclarationOccurrence(declaration).Navigate(solution, windowContext, transferFocus, tabOptions);
    }

    private sealed class Envoy : IDeclaredElementEnvoy
    {
      private readonly IDeclaredElement myElement;

      public Envoy(IDeclaredElement element) { myElement = element; }

      public IDeclaredElement GetValidDeclaredElement() => myElement != null && myElement.IsValid() ? myElement : null;
    }
  }
}
