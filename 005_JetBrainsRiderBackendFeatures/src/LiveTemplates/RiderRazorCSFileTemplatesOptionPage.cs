/*
 * Adds an options page for Razor C# file templates on the shared file-templates page base. It
 * supplies only a scope provider and a language literal.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Settings;
using JetBrains.MelbeTra.Feature.Services.Razor.CSharp.LiveTemplates;
using JetBrains.MelbeTra.Feature.Services.Resources.Razor;
using JetBrains.MelbeTra.LiveTemplates.UI;
using JetBrains.MelbeTra.Psi.Razor;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.LiveTemplates
{
  /// <summary>
  /// Tied to the model zone and the Razor language zone. The id and the RazorCOptionPageTitle
  /// resource separate it from the language-neutral Razor file page.
  /// </summary>
  [ZoneMarker(typeof(IRiderModelZone))]
  [ZoneMarker(typeof(ILanguageRazorZone))]
  [OptionsPage("RiderRazorCSFileTemplatesSettings", "Razor (C#)", typeof(ServicesRazorThemedIcons.ScopeRazor), NameResourceType = typeof(Strings), NameResourceName = "RazorCOptionPageTitle")]
  public class RiderRazorCSFileTemplatesOptionPage : RiderFileTemplatesOptionPageBase
  {
    /// <summary>
    /// Forwards the Razor C# project scope provider and the "RAZOR" literal. All three Razor pages
    /// pass that literal, so the provider is what makes this page C#-specific.
    /// </summary>
    public RiderRazorCSFileTemplatesOptionPage(Lifetime lifetime, OptionsPageContext optionsPageContext, OptionsSettingsSmartContext optionsSettingsSmartContext, StoredTemplatesProvider storedTemplatesProvider, RazorCSharpProjectScopeCategoryUIProvider uiProvider, ScopeCategoryManager scopeCategoryManager, TemplatesUIFactory uiFactory, IconHostBase iconHostBase, IDialogHost dialogHost)
      : base(lifetime, uiProvider, optionsPageContext, optionsSettingsSmartContext, storedTemplatesProvider, scopeCategoryManager, uiFactory, iconHostBase, dialogHost, "RAZOR")
    {
    }
  }
}
