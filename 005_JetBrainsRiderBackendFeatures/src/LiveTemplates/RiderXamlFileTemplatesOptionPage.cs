/*
 * Adds an options page for XAML file templates that are not bound to C#. It is built on the
 * file-templates page base with only a forwarding constructor.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Settings;
using JetBrains.MelbeTra.Feature.Services.Xaml.LiveTemplates;
using JetBrains.MelbeTra.Feature.Services.Xaml.Resources;
using JetBrains.MelbeTra.LiveTemplates.UI;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.LiveTemplates
{
  /// <summary>
  /// The id and the XAMLOptionPageTitle resource differ from the C# XAML page. The icon and the
  /// single model zone marker are shared between the two.
  /// </summary>
  [ZoneMarker(typeof(IRiderModelZone))]
  [OptionsPage("RiderXamlFileTemplatesSettings", "XAML", typeof(ServicesXamlThemedIcons.ScopeXaml), NameResourceType = typeof(Strings), NameResourceName = "XAMLOptionPageTitle")]
  public class RiderXamlFileTemplatesOptionPage : RiderFileTemplatesOptionPageBase
  {
    /// <summary>
    /// Moves the XAML project scope provider to the second base argument and closes with "XAML".
    /// The other services are forwarded as received.
    /// </summary>
    public RiderXamlFileTemplatesOptionPage(Lifetime lifetime, OptionsPageContext optionsPageContext, OptionsSettingsSmartContext optionsSettingsSmartContext, StoredTemplatesProvider storedTemplatesProvider, XamlProjectScopeCategoryUIProvider uiProvider, ScopeCategoryManager scopeCategoryManager, TemplatesUIFactory uiFactory, IconHostBase iconHostBase, IDialogHost dialogHost)
      : base(lifetime, uiProvider, optionsPageContext, optionsSettingsSmartContext, storedTemplatesProvider, scopeCategoryManager, uiFactory, iconHostBase, dialogHost, "XAML")
    {
    }
  }
}
