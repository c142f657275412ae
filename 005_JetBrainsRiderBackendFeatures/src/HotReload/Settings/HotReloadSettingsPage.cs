/*
 * Builds the Hot Reload options page as one grid with a general section and a XAML section. The
 * general section has checkboxes for debugging, for applying changes on step and resume, and for
 * running without debugging; the XAML section has a Xamarin Forms checkbox and a help link. Each
 * checkbox is tied to a HotReloadSettings key, and the step-and-resume box is enabled only while
 * the debugging setting is on. A platform-specific note is appended to some checkbox descriptions
 * after they are created.
 */
using System.Linq.Expressions;
using JetBrains.Application.UI.Components;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.Properties;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.HotReload.Settings
{
    [OptionsPage(PID, "Hot Reload", null,
        NameResourceType = typeof(Strings), NameResourceName = nameof(Strings.HotReloadOptionPageTitle))]
    public class HotReloadSettingsPage : BeSimpleOptionsPage
    {
        private const string PID = "HotReloadSettings";

        public HotReloadSettingsPage(Lifetime lifetime, OptionsDialog.OptionsPageContext optionsPageContext,
            OptionsSettingsSmartContext optionsSettingsSmartContext, IUIApplication uiApplication,
            bool wrapInScrollablePanel = false)
            : base(lifetime, optionsPageContext, optionsSettingsSmartContext, wrapInScrollablePanel)
        {
            // Three columns sized auto, star and auto; every row on this page is added to column
            // 0.
            var grid = BeControls.GetSpanGrid("auto,*,auto", BeMarginType.Cozy);
            grid.AddColumnElementToNewRow(BeControls.GetHeader(Strings.GeneralSettings_Text), 0);

            // WrapControlForDisabled builds the checkbox through the given factory and ties it to
            // the named HotReloadSettings key.
            var debugEnabled = WrapControlForDisabled<HotReloadSettings, bool, BeCheckbox>(key => key.DebugHotReloadEnabled, p => p.GetBeCheckBox(lifetime, Strings.EnableHotReloadWhenDebugging_Text));
            grid.AddColumnElementToNewRow(debugEnabled);
            var applyOnDebugAction = WrapControlForDisabled<HotReloadSettings, bool, BeCheckbox>(key => key.ApplyChangesOnDebugAction, p => p.GetBeCheckBox(lifetime, Strings.AutomaticallyApplyChangesOnStepAndResume_Text));
            // Binds IsEnabled of the step-and-resume checkbox to DebugHotReloadEnabled through an
            // identity conversion, so the box is disabled whenever debug Hot Reload is off.
            AddBinding<HotReloadSettings, bool>(applyOnDebugAction, BindingStyle.IsEnabledProperty, s => s.DebugHotReloadEnabled, x => x);
            // A left margin of one internal unit indents this box under the debugging checkbox it
            // depends on.
            grid.AddColumnElementToNewRow(applyOnDebugAction.WithMargin(BeMargins.Create(BeMarginType.Internal, 1, 0, 0, 0)));
            var runtimeEnabled = WrapControlForDisabled<HotReloadSettings, bool, BeCheckbox>(key => key.RuntimeHotReloadEnabled, p => p.GetBeCheckBox(lifetime, Strings.EnableHotReloadWhenRunningWithoutDebugging_Text));
            grid.AddColumnElementToNewRow(runtimeEnabled);

            // Off Windows, both debugging-related descriptions get the .NET 8 and later note; on
            // Windows, only the debugging checkbox gets the Mono exclusion note.
            if (!PlatformUtil.IsRunningUnderWindows)
            {
                UpdateText(debugEnabled, Strings.Net8AndLater_Text);
                UpdateText(applyOnDebugAction, Strings.Net8AndLater_Text);
            }
            else
            {
                UpdateText(debugEnabled, Strings.ExcludingMono_Text);
            }

            grid.AddColumnElementToNewRow(BeControls.GetHeader("XAML", HeaderStyle.Secondary));
            var xamarinEnabled = WrapControlForDisabled<HotReloadSettings, bool, BeCheckbox>(key => key.XamarinFormsHotReloadEnabled, p => p.GetBeCheckBox(lifetime, Strings.EnableXAMLHotReloadForXamarinForms_Text));
            grid.AddColumnElementToNewRow(xamarinEnabled);
            grid.AddColumnElementToNewRow(BeControls.GetSpacer());

            const string isUnityLink = "https://aka.ms/XAMLHotReloadDocs";
            // The anchor gives the link button a fixed identifier, and the action opens the
            // constant URI through the UI application.
            var link = BeControls.GetLinkButton(
                text: Strings.HowItWorks_Text,
                lifetime: lifetime,
                action: () => uiApplication.OpenUri(isUnityLink),
                anchor: $"{nameof(BeSimpleOptionsPage)}.xamarinFormsLinkButton"
            );
            grid.AddColumnElementToNewRow(link);
            // The grid is added as the page's control only after all its rows are in place.
            AddControl(grid);
        }

        /// <summary>
        /// Appends to the current description instead of replacing it, so a second call on the same
        /// checkbox repeats the suffix.
        /// </summary>
        private static void UpdateText(BeCheckbox checkbox, string text) =>
            checkbox.Description.SetText(checkbox.Description.GetText() + text);
    }
}
