// Stand-in for the vendor platform's lookup of a language's presenter of elements: the common
// presentation of the stand-in code model, for any language.
using JetBrains.MelbeTra.Psi.Resolve;
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.Psi
{
  public static class DeclaredElementPresenterEx
  {
    public static IDeclaredElementPresenter DeclaredElementPresenter(this PsiLanguageType language) =>
      language == null ? null : new LanguagePresenter(language);

    private sealed class LanguagePresenter : IDeclaredElementPresenter
    {
      private readonly PsiLanguageType myLanguage;
      public LanguagePresenter(PsiLanguageType language) => myLanguage = language;

      public RichText Format(DeclaredElementPresenterStyle style, IDeclaredElement element, ISubstitution substitution, out DeclaredElementPresenterMarking marking)
      {
        marking = new DeclaredElementPresenterMarking();
        return JetBrains.MelbeTra.Psi.DeclaredElementPresenter.Format(myLanguage, style, element);
      }
    }
  }
}
