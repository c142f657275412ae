/*
 * Adds an options page for XAML C# file templates over the shared file-templates page base. It
 * contributes only a scope provider and a language literal.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Settings;
using JetBrains.MelbeTra.Feature.Services.Xaml.CSharp.LiveTemplates;
using JetBrains.MelbeTra.Feature.Services.Xaml.Resources;
using JetBrains.MelbeTra.LiveTemplates.UI;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.LiveTemplates
{
  /// <summary>
  /// Carries just the model zone marker, with no XAML language zone. It shares the XAML icon with
  /// the language-neutral XAML file page.
  /// </summary>
  [ZoneMarker(typeof(IRiderModelZone))]
  [OptionsPage("RiderXamlCSFileTemplatesSettings", "XAML (C#)", typeof(ServicesXamlThemedIcons.ScopeXaml), NameResourceType = typeof(Strings), NameResourceName = "XAMLCOptionPageTitle")]
  public class RiderXamlCSFileTemplatesOptionPage : RiderFileTemplatesOptionPageBase
  {
    /// <summary>
    /// Forwards the XAML C# project scope provider with "XAML", the same literal as the plain XAML
    /// page. The provider is what ties this page to C#.
    /// </summary>
    public RiderXamlCSFileTemplatesOptionPage(Lifetime lifetime, OptionsPageContext optionsPageContext, OptionsSettingsSmartContext optionsSettingsSmartContext, StoredTemplatesProvider storedTemplatesProvider, XamlCSharpProjectScopeCategoryUIProvider uiProvider, ScopeCategoryManager scopeCategoryManager, TemplatesUIFactory uiFactory, IconHostBase iconHostBase, IDialogHost dialogHost)
      : base(lifetime, uiProvider, optionsPageContext, optionsSettingsSmartContext, storedTemplatesProvider, scopeCategoryManager, uiFactory, iconHostBase, dialogHost, "XAML")
    {
    }
  }
}
