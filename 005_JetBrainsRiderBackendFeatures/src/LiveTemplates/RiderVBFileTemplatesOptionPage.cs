/*
 * Adds an options page for VB.NET file templates on the shared file-templates page base. The class
 * only selects a scope provider and a language literal.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.LiveTemplates.Resources;
using JetBrains.MelbeTra.LiveTemplates.UI;
using JetBrains.MelbeTra.LiveTemplates.VB.Scope;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Settings;

namespace JetBrains.Rider.Backend.Features.LiveTemplates
{
  /// <summary>
  /// Has no language zone marker, unlike the ASP.NET pages. It uses the VB icon and a title
  /// resource that it shares with the VB.NET live-templates page.
  /// </summary>
  [ZoneMarker(typeof(IRiderModelZone))]
  [OptionsPage("RiderVBFileTemplatesSettings", "VB.NET", typeof(LiveTemplatesThemedIcons.ScopeVB), NameResourceType = typeof(Strings), NameResourceName = "VBNETOptionPageTitle")]
  public class RiderVBFileTemplatesOptionPage : RiderFileTemplatesOptionPageBase
  {
    /// <summary>
    /// Forwards the VB.NET project scope provider with "VBASIC", the literal both VB.NET pages use.
    /// The ASP.NET VB.NET page passes "ASP" instead.
    /// </summary>
    public RiderVBFileTemplatesOptionPage(Lifetime lifetime, OptionsPageContext optionsPageContext, OptionsSettingsSmartContext optionsSettingsSmartContext, StoredTemplatesProvider storedTemplatesProvider, VBProjectScopeCategoryUIProvider uiProvider, ScopeCategoryManager scopeCategoryManager, TemplatesUIFactory uiFactory, IconHostBase iconHostBase, IDialogHost dialogHost)
      : base(lifetime, uiProvider, optionsPageContext, optionsSettingsSmartContext, storedTemplatesProvider, scopeCategoryManager, uiFactory, iconHostBase, dialogHost, "VBASIC")
    {
    }
  }
}
