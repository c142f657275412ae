// Stand-in for the vendor platform's GotoDeclarationUsagesSettings: what go-to-declaration does on a
// declaration itself, from the settings.
using JetBrains.Application.ContextNotifications;
using JetBrains.Application.Settings;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Navigation.Options;

namespace JetBrains.MelbeTra.Features.Navigation.Features.GoToDeclarationUsages
{
  public class GotoDeclarationUsagesSettings
  {
    public GotoDeclarationUsagesSettings(Lifetime lifetime, ISettingsStore settingsStore, ContextNotificationHostProvider contextNotificationHostProvider) { }

    public virtual SmartGotoDeclarationMode Mode => SmartGotoDeclarationMode.NavigateToUsages;
  }
}
