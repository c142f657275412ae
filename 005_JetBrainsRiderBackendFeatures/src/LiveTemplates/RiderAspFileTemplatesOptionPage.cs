/*
 * Adds an options page for ASP.NET file templates that is not tied to C# or VB.NET. It is built on
 * the shared file-templates page base and has no members beyond its constructor.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Asp.LiveTemplates.Scope;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Settings;
using JetBrains.MelbeTra.Feature.Services.Resources.Asp;
using JetBrains.MelbeTra.LiveTemplates.UI;
using JetBrains.MelbeTra.Psi.Asp;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.LiveTemplates
{
  /// <summary>
  /// The title resource ASPNETOptionPageTitle is also used by the ASP.NET live-templates page. The
  /// two pages are kept apart by their ids and by the base class each extends.
  /// </summary>
  [ZoneMarker(typeof(IRiderModelZone))]
  [ZoneMarker(typeof(ILanguageAspZone))]
  [OptionsPage("RiderAspFileTemplatesSettings", "ASP.NET", typeof(ServicesAspThemedIcons.ScopeAsp), NameResourceType = typeof(Strings), NameResourceName = "ASPNETOptionPageTitle")]
  public class RiderAspFileTemplatesOptionPage : RiderFileTemplatesOptionPageBase
  {
    /// <summary>
    /// Takes the language-neutral ASP.NET project scope provider and hands it to the base in second
    /// position. The remaining services follow, with the "ASP" literal last.
    /// </summary>
    public RiderAspFileTemplatesOptionPage(Lifetime lifetime, OptionsPageContext optionsPageContext, OptionsSettingsSmartContext optionsSettingsSmartContext, StoredTemplatesProvider storedTemplatesProvider, AspProjectScopeCategoryUIProvider uiProvider, ScopeCategoryManager scopeCategoryManager, TemplatesUIFactory uiFactory, IconHostBase iconHostBase, IDialogHost dialogHost)
      : base(lifetime, uiProvider, optionsPageContext, optionsSettingsSmartContext, storedTemplatesProvider, scopeCategoryManager, uiFactory, iconHostBase, dialogHost, "ASP")
    {
    }
  }
}
