// Stand-in for the vendor platform's IDeclaredElementDescriptionPresenter: the description of a declared element (its documentation's summary).
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.Descriptions
{
  public interface IDeclaredElementDescriptionPresenter
  {
    string GetDeclaredElementDescription(IDeclaredElement element);
    JetBrains.UI.RichText.RichTextBlock GetDeclaredElementDescription(IDeclaredElement element, DeclaredElementDescriptionStyle style,
      PsiLanguageType language, JetBrains.MelbeTra.Psi.Modules.IPsiModule module);
  }
}
