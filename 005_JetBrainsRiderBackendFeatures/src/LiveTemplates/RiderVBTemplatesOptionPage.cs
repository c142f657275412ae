/*
 * Adds an options page for VB.NET live templates by extending the live-templates page base,
 * leaving all behavior to that base.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Settings;
using JetBrains.MelbeTra.Feature.Services.Resources;
using JetBrains.MelbeTra.LiveTemplates.Resources;
using JetBrains.MelbeTra.LiveTemplates.UI;
using JetBrains.MelbeTra.LiveTemplates.VB.Scope;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.LiveTemplates
{
  /// <summary>
  /// Matches the VB.NET file page in title, icon and zone marker. Its id string, ending in
  /// LiveTemplatesSettings, keeps the two pages distinct.
  /// </summary>
  [ZoneMarker(typeof(IRiderModelZone))]
  [OptionsPage("RiderVBLiveTemplatesSettings", "VB.NET", typeof(LiveTemplatesThemedIcons.ScopeVB), NameResourceType = typeof(Strings), NameResourceName = "VBNETOptionPageTitle")]
  public class RiderVBTemplatesOptionPage : RiderLiveTemplatesOptionPageBase
  {
    /// <summary>
    /// Accepts the VB.NET scope provider base type and passes it second to the base. The remaining
    /// services follow, with "VBASIC" last.
    /// </summary>
    public RiderVBTemplatesOptionPage(Lifetime lifetime, OptionsPageContext optionsPageContext, OptionsSettingsSmartContext optionsSettingsSmartContext, StoredTemplatesProvider storedTemplatesProvider, VBScopeCategoryUIProviderBase uiProvider, ScopeCategoryManager scopeCategoryManager, TemplatesUIFactory uiFactory, IconHostBase iconHostBase, IDialogHost dialogHost)
      : base(lifetime, uiProvider, optionsPageContext, optionsSettingsSmartContext, storedTemplatesProvider, scopeCategoryManager, uiFactory, iconHostBase, dialogHost, "VBASIC")
    {
    }
  }
}
