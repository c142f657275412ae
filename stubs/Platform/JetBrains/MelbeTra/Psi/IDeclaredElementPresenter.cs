// Stand-in for the vendor platform's IDeclaredElementPresenter: a language's presentation of its elements.
using JetBrains.MelbeTra.Psi.Resolve;
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.Psi
{
  public interface IDeclaredElementPresenter
  {
    RichText Format(DeclaredElementPresenterStyle style, IDeclaredElement element, ISubstitution substitution, out DeclaredElementPresenterMarking marking);
  }
}
