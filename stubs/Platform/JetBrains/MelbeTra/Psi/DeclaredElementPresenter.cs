// Stand-in for the vendor platform's DeclaredElementPresenter: an element of the code as text, by its
// short name or, with containers, by the qualified name of a type (the code model's stand-in knows
// no parameters).
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.Psi
{
  public static class DeclaredElementPresenter
  {
    public static readonly DeclaredElementPresenterStyle QUALIFIED_NAME_PRESENTER = new DeclaredElementPresenterStyle { ShowName = NameStyle.QualifiedName };
    public static readonly DeclaredElementPresenterStyle KIND_FULL_NESTED_NAME_PRESENTER = new DeclaredElementPresenterStyle { ShowName = NameStyle.QualifiedName };

    public static RichText Format(PsiLanguageType language, DeclaredElementPresenterStyle style, IDeclaredElement element)
    {
      var qualified = style.ShowTypeContainer == TypeContainerStyle.QualifiedStyle || style.ShowName == NameStyle.QualifiedName;
      return new RichText(qualified && element is ITypeElement typeElement ? typeElement.GetClrName().FullName : element.ShortName);
    }

    public static RichText Format(PsiLanguageType language, DeclaredElementPresenterStyle style, IDeclaredElement element, out DeclaredElementPresenterMarking marking)
    {
      marking = new DeclaredElementPresenterMarking();
      return Format(language, style, element);
    }

    public static RichText Format(PsiLanguageType language, DeclaredElementPresenterStyle style, IDeclaredElement element, JetBrains.MelbeTra.Psi.Resolve.ISubstitution substitution,
      out DeclaredElementPresenterMarking marking) => Format(language, style, element, out marking);
  }
}
