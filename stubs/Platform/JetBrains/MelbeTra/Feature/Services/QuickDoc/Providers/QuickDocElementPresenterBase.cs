// Stand-in for the vendor platform's base of the presenters of an element's quick documentation: the
// element's definition (its name, in a definition block) as the text, its name as the title; opening it
// goes to its first declaration.
using System.Linq;
using JetBrains.MelbeTra.Feature.Services.Occurrences.OccurrenceInformation;
using JetBrains.MelbeTra.Psi;
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.Feature.Services.QuickDoc.Providers
{
  public abstract class QuickDocElementPresenterBase : IQuickDocPresenter
  {
    protected readonly IDeclaredElementEnvoy myEnvoy;

    protected QuickDocElementPresenterBase(IDeclaredElement element) => myEnvoy = new ElementEnvoy(element);

    /// <summary>The definition block of the element's quick documentation, or null for an element no longer valid.</summary>
    protected RichText GetDefinitionText()
    {
      var element = myEnvoy.GetValidDeclaredElement();
      return element == null ? null : new RichText("<div class=\"definition\"><pre>" + element.ShortName + "</pre></div>");
    }

    protected abstract RichText GetText(PsiLanguageType presentationLanguage);

    public QuickDocTitleAndText GetHtml(PsiLanguageType presentationLanguage) =>
      new QuickDocTitleAndText(GetText(presentationLanguage), new RichText(myEnvoy.GetValidDeclaredElement()?.ShortName ?? ""));

    public string GetId() => myEnvoy.GetValidDeclaredElement() is IXmlDocIdOwner owner ? owner.XMLDocId : myEnvoy.GetValidDeclaredElement()?.ShortName ?? "";

    public IQuickDocPresenter Resolve(string id) => null;

    public void OpenInEditor(string navigationId = "")
    {
      var declaration = myEnvoy.GetValidDeclaredElement()?.GetDeclarations().FirstOrDefault();
      if (declaration != null) new DeclarationOccurrence(declaration).Navigate(declaration.GetSolution(), new JetBrains.Application.UI.PopupLayout.PopupWindowContextSource(), true);
    }

    public void ReadMore(string navigationId = "")
    {
    }

    private sealed class ElementEnvoy : IDeclaredElementEnvoy
    {
      private readonly IDeclaredElement myElement;
      public ElementEnvoy(IDeclaredElement element) => myElement = element;
      public IDeclaredElement GetValidDeclaredElement() => myElement != null && myElement.IsValid() ? myElement : null;
    }
  }
}
