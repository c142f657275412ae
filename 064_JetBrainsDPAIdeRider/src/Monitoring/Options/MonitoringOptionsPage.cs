/*
 * Lays out the main monitoring options page in its constructor, and controls appear in the order
 * they are added. It shows a solution-layer notice when a solution is present, then a three-way
 * start-mode radio group and a tool-window auto-open switch. An internal-only snapshot-size switch
 * follows. On Windows it adds a kernel-provider switch whose unchecked state reveals a warning.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Environment.Components;
using JetBrains.Application.Parts;
using JetBrains.Application.UI.Help;
using JetBrains.Application.UI.Icons.CommonThemedIcons;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions.ViewModel;
using JetBrains.ComponentModel.FeaturesPresentation;
using JetBrains.DPA.Ide.Core.Options;
using JetBrains.DPA.Ide.Rider.Monitoring.Options;
using JetBrains.DPA.Ide.Rider.Monitoring.Settings;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.Properties;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Env;
using JetBrains.Rider.Backend.Product;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Util;

namespace JetBrains.DPA.Ide.Rider.Monitoring.Options;

[OptionsPage(PageId, "Monitoring", null,
    NameResourceType = typeof(global::DPA.Monitoring.Resources.Strings),
    NameResourceName = nameof(global::DPA.Monitoring.Resources.Strings.MonitoringOptionPageTitle))]
public class MonitoringOptionsPage : BeSimpleOptionsPage
{
    /// <summary>
    /// Page identifier used in the OptionsPage attribute above.
    /// </summary>
    public const string PageId = "MonitoringOptionsPageId";

    public MonitoringOptionsPage(
        Lifetime lifetime,
        OptionsPageContext optionsPageContext,
        OptionsSettingsSmartContext optionsSettingsSmartContext,
        IIconHost iconHost,
        HelpSystem helpSystem,
        InternalModeProductZoneActivator internalModeProductZoneActivator,
        ISolution? solution = null,
        bool wrapInScrollablePanel = false
    ) : base(lifetime, optionsPageContext, optionsSettingsSmartContext, wrapInScrollablePanel)
    {
        // The notice that the solution layer is the default is added only when a solution is
        // given; its last argument is true outside Rider.
        if (solution != null)
            AddSolutionLayerIsDefaultNotification(this, lifetime, iconHost, helpSystem, !optionsPageContext.IsRider);

        // Start mode is stored in MonitoringSettings, and each RadioOptionPoint pairs one
        // MonitoringStartMode value with its caption, running from always off through debugging
        // only to always on.
        AddRadioOption<MonitoringSettings, JetBrains.Rider.Model.MonitoringStartMode>(
            MonitoringSettings.StartModeExpr,
            global::DPA.Monitoring.Resources.Strings.OptionsPage_MonitoringMode,
            new RadioOptionPoint(
                JetBrains.Rider.Model.MonitoringStartMode.AlwaysOff,
                global::DPA.Monitoring.Resources.Strings.OptionsPage_StartMode_AlwaysOff),
            new RadioOptionPoint(
                JetBrains.Rider.Model.MonitoringStartMode.DuringDebugging,
                global::DPA.Monitoring.Resources.Strings.OptionsPage_StartMode_OnlyDuringDebug),
            new RadioOptionPoint(
                JetBrains.Rider.Model.MonitoringStartMode.AlwaysOn,
                global::DPA.Monitoring.Resources.Strings.OptionsPage_StartMode_AlwaysOn));


        AddHeader(global::DPA.Monitoring.Resources.Strings.OptionsPage_Behavior);

        AddBoolOption<MonitoringSettings>(
            MonitoringSettings.ToolwindowAutoOpenExpr,
            global::DPA.Monitoring.Resources.Strings.Settings_MonitoringAutoOpenDescription, null);


        // This option is shown only in internal product mode, and unlike the options around it, it
        // writes to DpaSettings rather than MonitoringSettings.
        if (internalModeProductZoneActivator.IsInternal())
        {
            AddBoolOption<global::DPA.Core.Settings.DpaSettings>(
                global::DPA.Core.Settings.DpaSettings.CollectorLimitSnapshotSizeExpr,
                global::DPA.Monitoring.Resources.Strings.MonitoringOptionsPage_CollectorLimitSnapshotSize,
                global::DPA.Monitoring.Resources.Strings.MonitoringOptionsPage_CollectorLimitSnapshotInfo);
        }

        // The providers section, including the kernel-provider option and its warning, is built
        // only on Windows.
        if (PlatformUtil.IsRunningUnderWindows)
        {
            AddHeader(global::DPA.Monitoring.Resources.Strings.OptionsPage_Providers);

            // The warning box places an info icon beside a wrapped warning label, and both use the
            // notification color.
            var notificationGrid =
                BeControls.GetGrid().AddElement(
                              BeControls.GetBeIcon(CommonThemedIcons.Info.Id, iconHost).WithMargin(
                                  BeMargins.CheckBoxMargin).InGrid(GridOrientation.VERTICAL,
                                  BeSizingType.size_all, BeMarginType.all),
                              BeSizingType.size_all, BeAlignment.aa_top_left).AddElement(
                              BeControls.GetAutoGrid(
                                  GridOrientation.VERTICAL, global::DPA.Monitoring.Resources.Strings
                                      .OptionsPage_WindowsKernelProviderWarning.GetBeLabel(null, true)).WithColor(
                                  Colors.NotificationColor, lifetime).WithMargin(
                                  BeMargins.Create(0, 0, 0, 5)),
                              BeSizingType.size_fill, BeAlignment.aa_top_left).WithColor(Colors.NotificationColor, lifetime);


            // The warning is added before the kernel-provider checkbox, so it sits ahead of it on
            // the page.
            AddControl(notificationGrid);
            // The warning starts hidden, and its visibility is then driven by the kernel-provider
            // checkbox below.
            notificationGrid.Visible.Value = ControlVisibility.HIDDEN;

            // FlowInto maps the option's value to the warning's visibility for the page lifetime:
            // unchecking it (false) makes the warning visible, and checking it again hides the
            // warning.
            AddBoolOption<MonitoringSettings>(MonitoringSettings.IsEnabledKernelProviderExpr,
                global::DPA.Monitoring.Resources.Strings.OptionsPage_WindowsKernelProvider).Property.FlowInto(lifetime,
                notificationGrid.Visible, x => x is false
                    ? ControlVisibility.VISIBLE
                    : ControlVisibility.HIDDEN);
        }
    }
}
