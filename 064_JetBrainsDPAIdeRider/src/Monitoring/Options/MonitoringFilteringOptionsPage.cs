/*
 * Registers the monitoring Filtering page under the DPA options parent, with a filter icon,
 * sequence 1.0, a localized title and a help keyword. All of its content and behavior come from
 * IdeFilteringOptionsPage, and the constructor forwards every dependency to it unchanged.
 */
using DPA.Core.SolutionComponents;
using JetBrains.Application.Help;
using JetBrains.Application.UI.Icons.CommonThemedIcons;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.DPA.Ide.Core.Options;
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Application.BuildScript.Application;
using JetBrains.Application.UI.Help;

namespace JetBrains.DPA.Ide.Rider.Monitoring.Options;

[OptionsPage(PageId, "Filtering", typeof(CommonThemedIcons.Filter),
    ParentId = "DpaOptionsPageId", HelpKeyword = HelpId.ContextDPA_MonitoringBackend_NotAtSolutionLevel,
    Sequence = 1.0,
    NameResourceType = typeof(global::DPA.Core.Resources.Strings),
    NameResourceName = nameof(global::DPA.Core.Resources.Strings.FilteringOptionPageTitle))]
public class MonitoringFilteringOptionsPage : IdeFilteringOptionsPage
{
    /// <summary>
    /// Page identifier used in the OptionsPage attribute above.
    /// </summary>
    public const string PageId = "MonitoringFilteringPageId";

    /// <summary>
    /// The solution scope and solution default to null, so the page can be built without them and
    /// the base then receives null.
    /// </summary>
    public MonitoringFilteringOptionsPage(Lifetime lifetime,
        OptionsPageContext optionsPageContext,
        OptionsSettingsSmartContext optionsSettingsSmartContext,
        IDialogHost dialogHost,
        IIconHost iconHost,
        IWindowBranding windowBranding,
        HelpSystem helpSystem,
        SolutionScopeComponent solutionScope = null, ISolution solution = null)
        : base(lifetime, optionsPageContext, optionsSettingsSmartContext, dialogHost, iconHost, windowBranding,
            helpSystem, solutionScope, solution)
    {
    }
}
