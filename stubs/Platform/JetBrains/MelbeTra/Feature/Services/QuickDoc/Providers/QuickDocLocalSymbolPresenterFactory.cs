// Stand-in for the vendor platform's QuickDocLocalSymbolPresenterFactory: makes the presenters of local
// symbols; a language's factory that derives from it takes its place.
using JetBrains.Application;
using JetBrains.Application.UI.Components.Theming;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.QuickDoc.Providers
{
  [ShellComponent]
  public class QuickDocLocalSymbolPresenterFactory
  {
    public virtual QuickDocLocalSymbolPresenter CreateQuickDocLocalSymbolPresenter(NavigationManager navigationManager, ITheming theming,
      QuickDocTypeMemberProvider quickDocTypeMemberProvider, IClrDeclaredElement element) =>
      new QuickDocLocalSymbolPresenter(navigationManager, theming, quickDocTypeMemberProvider, element);
  }
}
