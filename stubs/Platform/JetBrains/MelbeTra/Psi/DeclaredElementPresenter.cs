// Stand-in for the vendor platform's DeclaredElementPresenter: a declared element as text in a
// style. The stand-in's elements know their short name only, which stands for the qualified name.
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.Psi
{
  public static class DeclaredElementPresenter
  {
    public static readonly DeclaredElementPresenterStyle QUALIFIED_NAME_PRESENTER = new DeclaredElementPresenterStyle(true);

    public static RichText Format(PsiLanguageType language, DeclaredElementPresenterStyle style, IDeclaredElement element) =>
      new RichText(element.ShortName);
  }
}
