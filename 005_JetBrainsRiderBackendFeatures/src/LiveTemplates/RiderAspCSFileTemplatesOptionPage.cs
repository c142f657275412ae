/*
 * Adds an options page for ASP.NET C# file templates. All of its behavior comes from the
 * file-templates page base. This class only fixes which scope provider and which language literal
 * the base receives.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Asp.CSharp.LiveTemplates;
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
  /// The page carries both the model zone and the ASP language zone markers. The id string in
  /// OptionsPage is what separates it from the plain ASP.NET and VB.NET file-template pages.
  /// </summary>
  [ZoneMarker(typeof(IRiderModelZone))]
  [ZoneMarker(typeof(ILanguageAspZone))]
  [OptionsPage("RiderAspCSFileTemplatesSettings", "ASP.NET (C#)", typeof(ServicesAspThemedIcons.ScopeAsp), NameResourceType = typeof(Strings), NameResourceName = "ASPNETCOptionPageTitle")]
  public class RiderAspCSFileTemplatesOptionPage : RiderFileTemplatesOptionPageBase
  {
    /// <summary>
    /// Forwards every argument unchanged, though uiProvider moves to second place in the base call.
    /// The trailing "ASP" is the same literal the other ASP.NET pages pass.
    /// </summary>
    public RiderAspCSFileTemplatesOptionPage(Lifetime lifetime, OptionsPageContext optionsPageContext, OptionsSettingsSmartContext optionsSettingsSmartContext, StoredTemplatesProvider storedTemplatesProvider, AspCSharpProjectScopeCategoryUIProvider uiProvider, ScopeCategoryManager scopeCategoryManager, TemplatesUIFactory uiFactory, IconHostBase iconHostBase, IDialogHost dialogHost)
      : base(lifetime, uiProvider, optionsPageContext, optionsSettingsSmartContext, storedTemplatesProvider, scopeCategoryManager, uiFactory, iconHostBase, dialogHost, "ASP")
    {
    }
  }
}
