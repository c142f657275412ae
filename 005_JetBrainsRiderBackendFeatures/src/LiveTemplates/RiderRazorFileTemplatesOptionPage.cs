/*
 * Adds an options page for Razor file templates that are not bound to a specific language, layered
 * on the file-templates page base.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Settings;
using JetBrains.MelbeTra.Feature.Services.Razor.LiveTemplates;
using JetBrains.MelbeTra.Feature.Services.Resources.Razor;
using JetBrains.MelbeTra.LiveTemplates.UI;
using JetBrains.MelbeTra.Psi.Razor;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.LiveTemplates
{
  /// <summary>
  /// Shares the RazorOptionPageTitle resource and the Razor icon with the Razor live-templates
  /// page. The two ids differ only in FileTemplates versus LiveTemplates.
  /// </summary>
  [ZoneMarker(typeof(IRiderModelZone))]
  [ZoneMarker(typeof(ILanguageRazorZone))]
  [OptionsPage("RiderRazorFileTemplatesSettings", "Razor", typeof(ServicesRazorThemedIcons.ScopeRazor), NameResourceType = typeof(Strings), NameResourceName = "RazorOptionPageTitle")]
  public class RiderRazorFileTemplatesOptionPage : RiderFileTemplatesOptionPageBase
  {
    /// <summary>
    /// The language-neutral Razor project scope provider goes to the base second, ahead of the
    /// settings contexts, with "RAZOR" last. The base's argument order must be kept if these
    /// parameters change.
    /// </summary>
    public RiderRazorFileTemplatesOptionPage(Lifetime lifetime, OptionsPageContext optionsPageContext, OptionsSettingsSmartContext optionsSettingsSmartContext, StoredTemplatesProvider storedTemplatesProvider, RazorProjectScopeCategoryUIProvider uiProvider, ScopeCategoryManager scopeCategoryManager, TemplatesUIFactory uiFactory, IconHostBase iconHostBase, IDialogHost dialogHost)
      : base(lifetime, uiProvider, optionsPageContext, optionsSettingsSmartContext, storedTemplatesProvider, scopeCategoryManager, uiFactory, iconHostBase, dialogHost, "RAZOR")
    {
    }
  }
}
