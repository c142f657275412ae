// Stand-in for the vendor platform's QuickDocLocalSymbolPresenter: the quick documentation of a local
// symbol (a variable, a parameter, a local function).
using JetBrains.Application.UI.Components.Theming;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.MelbeTra.Psi;
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.Feature.Services.QuickDoc.Providers
{
  public class QuickDocLocalSymbolPresenter : QuickDocElementPresenterBase
  {
    public QuickDocLocalSymbolPresenter(NavigationManager navigationManager, ITheming theming, QuickDocTypeMemberProvider quickDocTypeMemberProvider, IClrDeclaredElement element)
      : base(element)
    {
    }

    protected virtual RichText GetQuickDocText(DeclaredElementInstance localSymbol, PsiLanguageType presentationLanguage) => GetDefinitionText();

    protected override RichText GetText(PsiLanguageType presentationLanguage)
    {
      var element = myEnvoy.GetValidDeclaredElement();
      return element == null ? null : GetQuickDocText(new DeclaredElementInstance(element), presentationLanguage);
    }
  }
}
