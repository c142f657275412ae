// Stand-in for the vendor platform's IQuickDocPresenter: the documentation of one element, as title and text, with the elements it links to.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.QuickDoc
{
  public interface IQuickDocPresenter
  {
    QuickDocTitleAndText GetHtml(PsiLanguageType presentationLanguage);
    string GetId();
    /// <summary>The presenter of an element that the documentation links to, or null.</summary>
    IQuickDocPresenter Resolve(string id);
    void OpenInEditor(string navigationId = "");
    void ReadMore(string navigationId = "");
  }
}
