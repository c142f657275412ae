/*
 * Adds an options page for .NET file templates over the shared file-templates page base. Its scope
 * provider comes from the Scope namespace nested under this one.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Settings;
using JetBrains.MelbeTra.Feature.Services.Resources;
using JetBrains.MelbeTra.LiveTemplates.UI;
using JetBrains.Rider.Backend.Features.LiveTemplates.Scope;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.LiveTemplates
{
  /// <summary>
  /// Uses the global scope icon rather than a language icon, and carries only the model zone
  /// marker.
  /// </summary>
  [ZoneMarker(typeof(IRiderModelZone))]
  [OptionsPage("RiderNetFileTemplatesSettings", ".NET", typeof(ServicesThemedIcons.ScopeGlobal), NameResourceType = typeof(Strings), NameResourceName = "NETOptionPageTitle")]
  public class RiderNetFileTemplatesOptionPage : RiderFileTemplatesOptionPageBase
  {
    /// <summary>
    /// Takes the .NET project scope provider yet passes "CSHARP", the literal of the C# file page.
    /// The provider alone tells the two pages apart once they reach the base.
    /// </summary>
    public RiderNetFileTemplatesOptionPage(Lifetime lifetime, OptionsPageContext optionsPageContext, OptionsSettingsSmartContext optionsSettingsSmartContext, StoredTemplatesProvider storedTemplatesProvider, NetProjectScopeCategoryUIProvider uiProvider, ScopeCategoryManager scopeCategoryManager, TemplatesUIFactory uiFactory, IconHostBase iconHostBase, IDialogHost dialogHost)
      : base(lifetime, uiProvider, optionsPageContext, optionsSettingsSmartContext, storedTemplatesProvider, scopeCategoryManager, uiFactory, iconHostBase, dialogHost, "CSHARP")
    {
    }
  }
}
