/*
 * Fixes smart go-to-declaration to show the navigation modal and otherwise keeps the base settings
 * behaviour.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.ContextNotifications;
using JetBrains.Application.Settings;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Navigation.Options;
using JetBrains.MelbeTra.Features.Navigation.Features.GoToDeclarationUsages;

namespace JetBrains.Rider.Backend.Features.NavigationHandling.Features
{
  [ShellComponent]
  public class RiderGotoDeclarationUsagesSettings : GotoDeclarationUsagesSettings
  {
    public RiderGotoDeclarationUsagesSettings([NotNull] Lifetime lifetime, [NotNull] ISettingsStore settingsStore,
                                              [NotNull] ContextNotificationHostProvider contextNotificationHostProvider) 
        : base(lifetime, settingsStore, contextNotificationHostProvider)
    {
    }

    /// <summary>
    /// A constant override, so stored settings cannot change this mode through this property.
    /// </summary>
    public override SmartGotoDeclarationMode Mode => SmartGotoDeclarationMode.ShowNavigationModal;
  }
}
