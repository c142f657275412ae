/*
 * Adds an options page for ASP.NET live templates rather than file templates, by extending the
 * live-templates page base. The subclass only picks the scope provider and the language literal.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Settings;
using JetBrains.MelbeTra.Feature.Services.Resources.Asp;
using JetBrains.MelbeTra.LiveTemplates.Asp;
using JetBrains.MelbeTra.LiveTemplates.UI;
using JetBrains.MelbeTra.Psi.Asp;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.LiveTemplates
{
  /// <summary>
  /// Shares title, icon and both zone markers with the ASP.NET file-templates page. The id string
  /// and the base class are the only differences in the declaration.
  /// </summary>
  [ZoneMarker(typeof(IRiderModelZone))]
  [ZoneMarker(typeof(ILanguageAspZone))]
  [OptionsPage("RiderAspLiveTemplatesSettings", "ASP.NET", typeof(ServicesAspThemedIcons.ScopeAsp), NameResourceType = typeof(Strings), NameResourceName = "ASPNETOptionPageTitle")]
  public class RiderAspTemplatesOptionPage : RiderLiveTemplatesOptionPageBase
  {
    /// <summary>
    /// The file-template pages take a project scope provider, but this one takes the plain ASP.NET
    /// scope provider. Everything else is forwarded, followed by "ASP".
    /// </summary>
    public RiderAspTemplatesOptionPage(Lifetime lifetime, OptionsPageContext optionsPageContext, OptionsSettingsSmartContext optionsSettingsSmartContext, StoredTemplatesProvider storedTemplatesProvider, AspScopeCategoryUIProvider uiProvider, ScopeCategoryManager scopeCategoryManager, TemplatesUIFactory uiFactory, IconHostBase iconHostBase, IDialogHost dialogHost)
      : base(lifetime, uiProvider, optionsPageContext, optionsSettingsSmartContext, storedTemplatesProvider, scopeCategoryManager, uiFactory, iconHostBase, dialogHost, "ASP")
    {
    }
  }
}
