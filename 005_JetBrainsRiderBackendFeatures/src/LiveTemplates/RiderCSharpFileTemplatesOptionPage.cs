/*
 * Adds an options page for C# file templates by extending the shared file-templates page base. The
 * class body is just a forwarding constructor.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Settings;
using JetBrains.MelbeTra.LiveTemplates.CSharp.Scope;
using JetBrains.MelbeTra.LiveTemplates.Resources;
using JetBrains.MelbeTra.LiveTemplates.UI;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.LiveTemplates
{
  /// <summary>
  /// Carries only the model zone marker, with no language zone. It shares its title resource and
  /// icon with the C# live-templates page.
  /// </summary>
  [ZoneMarker(typeof(IRiderModelZone))]
  [OptionsPage("RiderCSharpFileTemplatesSettings", "C#", typeof(LiveTemplatesCSharpThemedIcons.ScopeCS), NameResourceType = typeof(Strings), NameResourceName = "COptionPageTitle")]
  public class RiderCSharpFileTemplatesOptionPage : RiderFileTemplatesOptionPageBase
  {
    /// <summary>
    /// Hands the C# project scope provider to the base with the "CSHARP" literal. The .NET and
    /// Xamarin file pages pass that same literal.
    /// </summary>
    public RiderCSharpFileTemplatesOptionPage(Lifetime lifetime, OptionsPageContext optionsPageContext, OptionsSettingsSmartContext optionsSettingsSmartContext, StoredTemplatesProvider storedTemplatesProvider, CSharpProjectScopeCategoryUIProvider uiProvider, ScopeCategoryManager scopeCategoryManager, TemplatesUIFactory uiFactory, IconHostBase iconHostBase, IDialogHost dialogHost)
      : base(lifetime, uiProvider, optionsPageContext, optionsSettingsSmartContext, storedTemplatesProvider, scopeCategoryManager, uiFactory, iconHostBase, dialogHost, "CSHARP")
    {
    }
  }
}
