/*
 * Adds an options page for ASP.NET VB.NET file templates on top of the shared file-templates page
 * base. It contributes only its choice of scope provider and language literal.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Asp.VB.LiveTemplates;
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
  /// Needs the same two zone markers as the other ASP.NET pages. It has its own id and a VB.NET
  /// title resource, so it lists apart from the C# variant.
  /// </summary>
  [ZoneMarker(typeof(IRiderModelZone))]
  [ZoneMarker(typeof(ILanguageAspZone))]
  [OptionsPage("RiderAspVBFileTemplatesSettings", "ASP.NET (VB.NET)", typeof(ServicesAspThemedIcons.ScopeAsp), NameResourceType = typeof(Strings), NameResourceName = "ASPNETVBNETOptionPageTitle")]
  public class RiderAspVBFileTemplatesOptionPage : RiderFileTemplatesOptionPageBase
  {
    /// <summary>
    /// Passes "ASP", not the "VBASIC" literal used by the VB.NET pages. As a result, the VB.NET
    /// ASP.NET project scope provider is the only thing that distinguishes it from the C# variant
    /// when handed to the base.
    /// </summary>
    public RiderAspVBFileTemplatesOptionPage(Lifetime lifetime, OptionsPageContext optionsPageContext, OptionsSettingsSmartContext optionsSettingsSmartContext, StoredTemplatesProvider storedTemplatesProvider, AspVBProjectScopeCategoryUIProvider uiProvider, ScopeCategoryManager scopeCategoryManager, TemplatesUIFactory uiFactory, IconHostBase iconHostBase, IDialogHost dialogHost)
      : base(lifetime, uiProvider, optionsPageContext, optionsSettingsSmartContext, storedTemplatesProvider, scopeCategoryManager, uiFactory, iconHostBase, dialogHost, "ASP")
    {
    }
  }
}
