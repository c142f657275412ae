/*
 * Adds an options page for C# live templates, extending the live-templates page base and leaving
 * all behavior to it.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Settings;
using JetBrains.MelbeTra.Feature.Services.Resources;
using JetBrains.MelbeTra.LiveTemplates.CSharp.Scope;
using JetBrains.MelbeTra.LiveTemplates.Resources;
using JetBrains.MelbeTra.LiveTemplates.UI;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.LiveTemplates
{
  /// <summary>
  /// The id ends in LiveTemplatesSettings, where the C# file page's id ends in
  /// FileTemplatesSettings. The title resource, icon and single zone marker are the same for both.
  /// </summary>
  [ZoneMarker(typeof(IRiderModelZone))]
  [OptionsPage("RiderCSharpLiveTemplatesSettings", "C#", typeof(LiveTemplatesCSharpThemedIcons.ScopeCS), NameResourceType = typeof(Strings), NameResourceName = "COptionPageTitle")]
  public class RiderCSharpTemplatesOptionPage : RiderLiveTemplatesOptionPageBase
  {
    /// <summary>
    /// Asks for the C# scope provider base type rather than a concrete provider. It forwards that
    /// provider in second position, along with the rest of the services and "CSHARP".
    /// </summary>
    public RiderCSharpTemplatesOptionPage(Lifetime lifetime, OptionsPageContext optionsPageContext, OptionsSettingsSmartContext optionsSettingsSmartContext, StoredTemplatesProvider storedTemplatesProvider, CSharpScopeCategoryUIProviderBase uiProvider, ScopeCategoryManager scopeCategoryManager, TemplatesUIFactory uiFactory, IconHostBase iconHostBase, IDialogHost dialogHost)
      : base(lifetime, uiProvider, optionsPageContext, optionsSettingsSmartContext, storedTemplatesProvider, scopeCategoryManager, uiFactory, iconHostBase, dialogHost, "CSHARP")
    {
    }
  }
}
