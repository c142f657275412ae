/*
 * Registers the "Database Projects" options page for file templates. All behaviour comes from
 * RiderFileTemplatesOptionPageBase, which receives the database project scope category provider so
 * the page works with that category's templates.
 */
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.Application.UI.PersistentOptions.Shared.Impl;
using JetBrains.Application.UI.PersistentOptions.Smart.Impl.Challengers;
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Settings;
using JetBrains.MelbeTra.Feature.Services.Resources;
using JetBrains.MelbeTra.LiveTemplates.UI;

namespace Rider.Sqlproj.Host.FileTemplates.Settings;

[OptionsPage("RiderDatabaseProjectsFileTemplatesSettings", "Database Projects", typeof(ServicesThemedIcons.ScopeGlobal))]
public class RiderDatabaseProjectsFileTemplatesOptionsPage : RiderFileTemplatesOptionPageBase
{
    /// <summary>
    /// The injected arguments are passed straight to the base, reordered to match its parameter
    /// list, with null as the final base argument.
    /// </summary>
    public RiderDatabaseProjectsFileTemplatesOptionsPage(Lifetime lifetime,
        OptionsPageContext optionsPageContext,
        OptionsSettingsSmartContext optionsSettingsSmartContext,
        StoredTemplatesProvider storedTemplatesProvider,
        DatabaseProjectScopeCategoryUiProvider uiProvider,
        ScopeCategoryManager scopeCategoryManager,
        TemplatesUIFactory uiFactory,
        IconHostBase iconHostBase,
        IDialogHost dialogHost) :
        base(lifetime, uiProvider, optionsPageContext, optionsSettingsSmartContext, storedTemplatesProvider,
            scopeCategoryManager, uiFactory, iconHostBase, dialogHost, null)
    {
    }
}
