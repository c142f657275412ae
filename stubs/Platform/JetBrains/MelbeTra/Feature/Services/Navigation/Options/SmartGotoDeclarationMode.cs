// Stand-in for the vendor platform's SmartGotoDeclarationMode: what go-to-declaration does on a declaration itself.

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Options
{
  public enum SmartGotoDeclarationMode
  {
    NavigateToUsages,
    ShowNavigationModal,
    ShowUsagesPopup,
    SilentlyOnlyOneDeclaration
  }
}
