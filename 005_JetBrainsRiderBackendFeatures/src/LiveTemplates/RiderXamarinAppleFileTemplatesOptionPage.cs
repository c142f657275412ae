/*
 * Adds an options page for Xamarin Mac/iOS file templates on the file-templates page base. Its
 * scope provider comes from the Xamarin file-templates namespace.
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
using JetBrains.Rider.Backend.Features.Xamarin.FileTemplates;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.LiveTemplates
{
  /// <summary>
  /// Reuses the C# scope icon and carries only the model zone marker. Its display name and title
  /// resource are the Xamarin-specific parts of the declaration.
  /// </summary>
  [ZoneMarker(typeof(IRiderModelZone))]
  [OptionsPage("RiderXamarinAppleFileTemplatesOptionPage", "Xamarin (Mac/iOS)", typeof(LiveTemplatesCSharpThemedIcons.ScopeCS), NameResourceType = typeof(Strings), NameResourceName = "XamarinMacIOSOptionPageTitle")]
  public class RiderXamarinAppleFileTemplatesOptionPage : RiderFileTemplatesOptionPageBase
  {
    /// <summary>
    /// Passes "CSHARP" like the C# and .NET file pages. The Xamarin Apple project scope provider is
    /// the only argument that differs when handed to the base.
    /// </summary>
    public RiderXamarinAppleFileTemplatesOptionPage(Lifetime lifetime, OptionsPageContext optionsPageContext, OptionsSettingsSmartContext optionsSettingsSmartContext, StoredTemplatesProvider storedTemplatesProvider, XamarinAppleProjectScopeCategoryUIProvider uiProvider, ScopeCategoryManager scopeCategoryManager, TemplatesUIFactory uiFactory, IconHostBase iconHostBase, IDialogHost dialogHost)
      : base(lifetime, uiProvider, optionsPageContext, optionsSettingsSmartContext, storedTemplatesProvider, scopeCategoryManager, uiFactory, iconHostBase, dialogHost, "CSHARP")
    {
    }
  }
}
