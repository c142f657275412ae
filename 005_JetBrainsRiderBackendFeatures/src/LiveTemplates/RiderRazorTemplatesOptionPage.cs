/*
 * Adds an options page for Razor live templates, extending the live-templates page base rather
 * than the file one. It has no logic beyond the constructor.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Settings;
using JetBrains.MelbeTra.Feature.Services.Resources.Razor;
using JetBrains.MelbeTra.LiveTemplates.Razor;
using JetBrains.MelbeTra.LiveTemplates.UI;
using JetBrains.MelbeTra.Psi.Razor;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.LiveTemplates
{
  /// <summary>
  /// Requires the Razor language zone as well as the model zone, like the two Razor file-template
  /// pages.
  /// </summary>
  [ZoneMarker(typeof(IRiderModelZone))]
  [ZoneMarker(typeof(ILanguageRazorZone))]
  [OptionsPage("RiderRazorLiveTemplatesSettings", "Razor", typeof(ServicesRazorThemedIcons.ScopeRazor), NameResourceType = typeof(Strings), NameResourceName = "RazorOptionPageTitle")]
  public class RiderRazorTemplatesOptionPage : RiderLiveTemplatesOptionPageBase
  {
    /// <summary>
    /// Takes the Razor scope provider base type instead of a project scope provider and forwards it
    /// with "RAZOR". Every other argument passes through unchanged.
    /// </summary>
    public RiderRazorTemplatesOptionPage(Lifetime lifetime, OptionsPageContext optionsPageContext, OptionsSettingsSmartContext optionsSettingsSmartContext, StoredTemplatesProvider storedTemplatesProvider, RazorScopeCategoryUIProviderBase uiProvider, ScopeCategoryManager scopeCategoryManager, TemplatesUIFactory uiFactory, IconHostBase iconHostBase, IDialogHost dialogHost)
      : base(lifetime, uiProvider, optionsPageContext, optionsSettingsSmartContext, storedTemplatesProvider, scopeCategoryManager, uiFactory, iconHostBase, dialogHost, "RAZOR")
    {
    }
  }
}
