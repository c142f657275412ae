/*
 * Registers an options page in the Rider model zone that lists file templates for XAML used in
 * VB.NET projects. It uses the VB.NET XAML project scope UI provider and passes its services to
 * RiderFileTemplatesOptionPageBase along with the label "XAML". The page title comes from the
 * Strings resource named in the attribute, and the XAML scope icon is its image.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Settings;
using JetBrains.MelbeTra.Feature.Services.Xaml.Resources;
using JetBrains.MelbeTra.Feature.Services.Xaml.VB.LiveTemplates;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.LiveTemplates.UI;

namespace JetBrains.Rider.Backend.Features.LiveTemplates
{
    /// <summary>
    /// The page id "RiderXamlVBFileTemplatesSettings" identifies this page in the options dialog.
    /// </summary>
    [ZoneMarker(typeof(IRiderModelZone))]
    [OptionsPage(
      "RiderXamlVBFileTemplatesSettings",
      "XAML (VB.NET)",
      typeof(ServicesXamlThemedIcons.ScopeXaml),
      NameResourceType = typeof(Strings),
      NameResourceName = "XAMLVBNETOptionPageTitle")]
    public class RiderXamlVBFileTemplatesOptionPage : RiderFileTemplatesOptionPageBase
    {
        /// <summary>
        /// The constructor only reorders its arguments for the base class, which takes the scope UI
        /// provider second.
        /// </summary>
        public RiderXamlVBFileTemplatesOptionPage(
          Lifetime lifetime,
          OptionsPageContext optionsPageContext,
          OptionsSettingsSmartContext optionsSettingsSmartContext,
          StoredTemplatesProvider storedTemplatesProvider,
          XamlVBProjectScopeCategoryUIProvider uiProvider,
          ScopeCategoryManager scopeCategoryManager,
          TemplatesUIFactory uiFactory,
          JetBrains.IDE.UI.IconHostBase iconHostBase,
          JetBrains.IDE.UI.IDialogHost dialogHost)
          : base(lifetime, uiProvider,
              optionsPageContext, optionsSettingsSmartContext, storedTemplatesProvider, scopeCategoryManager, uiFactory,
              iconHostBase, dialogHost, "XAML")
        {
        }
    }
}
