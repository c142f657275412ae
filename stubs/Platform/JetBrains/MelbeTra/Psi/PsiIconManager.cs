// Stand-in for the vendor platform's PsiIconManager: the icon of an element of the code (a host: the
// code model's stand-in has no icons for its elements).
using JetBrains.ProjectModel;
using JetBrains.UI.Icons;

namespace JetBrains.MelbeTra.Psi
{
  [SolutionComponent]
  public class PsiIconManager
  {
    public IconId GetImage(IDeclaredElement element, PsiLanguageType language, bool withExtensions) => null;
    public IconId GetImage(IDeclaredElement element, PsiLanguageType language) => GetImage(element, language, true);
    public IconId GetImage(DeclaredElementType elementType) => null;
  }
}
